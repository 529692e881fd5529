/*
 * Covers achievement storage and reporting, the achievement menu with its cheat order, sign-in
 * state and its labels, analytics events, and web links resolved through a redirect request. The
 * link test runs a small HTTP server on the loopback address and routes HttpClient through it as a
 * proxy, so each request line can be checked and each reply chosen without reaching the network.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	[Fact]
	public void AnAchievementIsKeptInTheSharedSaveAndReportedToPlayGames()
	{
		PlayGamesPlatform.SignInAccepted = true;
		Gplay.SignIn();
		// The achievement is stored in the shared alpha save and reported at 100 percent progress;
		// the menu then shows it with its unlocked texture while others show Locked.
		Assert.False(AchievementManager.HasAchievement(AchID.Achievement_AllRunes));
		AchievementManager.GetAchievement(AchID.Achievement_AllRunes);
		Assert.True(Data.SaveFileAlpha().HasAchievement(AchID.Achievement_AllRunes));
		Assert.Equal(100, PlayGamesPlatform.Progress["Achievement_AllRunes"]);
		Assert.Contains("Achievement_AllRunes", SaveText("SaveFileAlpha.txt"));

		ClickAndSettle("MainMenu_ACHIEVEMENTS");
		var unlocked = Find("Achievement_AllRunes");
		Assert.Equal("Achievement_AllRunes_Unlocked", unlocked.GetComponent<Renderer>().material.mainTexture.name);
		Assert.Equal("Locked", Find("Achievement_JellyBoss").GetComponent<Renderer>().material.mainTexture.name);
		Click("Achievement_JellyBoss");
		Assert.Equal("JellyBoss achievement.", Find("AchievementText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheCheatOrderOfAchievementsTogglesAllSpells()
	{
		ClickAndSettle("MainMenu_ACHIEVEMENTS");
		// Clicking these five achievements in this order turns on the all-spells debug mode and
		// gives slot 0 every spell, Dash included; the camera then returns to the main menu.
		foreach(var id in new[] { "SlimeBoss", "PlantBoss", "NoDeaths", "FinishGame", "SpiderBoss" }) Click("Achievement_" + id);
		Assert.True(Data.debugMode_AllSpells);
		Assert.True(Data.SaveFile(0).HasSpell("Dash"));
		RunUntil(() => !TheMenu.IsMoving());
		Assert.Equal(TheMenu.mainMenu.transform.position, Camera.main.transform.position);
	}

	[Fact]
	public void SignInIsTriedOnceAndTheLabelsFollowIt()
	{
		// Before any sign-in succeeds, GPlay is 0; a refused sign-in shows the warning and opens
		// no achievements, and an accepted one sets GPlay to 1.
		Assert.Equal(0, PlayerPrefs.GetInt("GPlay"));
		ClickAndSettle("MainMenu_ACHIEVEMENTS");
		Assert.True(Find("GooglePlayFirstTime").activeSelf);
		Click("PlayMenu_GOOGLEPLAY");
		Frames(1);
		Assert.True(Find("GooglePlayWarning").activeSelf);
		Assert.Equal(0, PlayGamesPlatform.AchievementsShown);

		PlayGamesPlatform.SignInAccepted = true;
		Click("PlayMenu_GOOGLEPLAY");
		Frames(1);
		Assert.True(Find("GooglePlayNoWarning").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("GPlay"));
		Assert.True(Data.googlePlayLoadedFully);
		// Once signed in, the same button opens the achievements view.
		Click("PlayMenu_GOOGLEPLAY");
		Assert.Equal(1, PlayGamesPlatform.AchievementsShown);
	}

	[Fact]
	public void EventsGoToCountlyAndKongregateIsSetUp()
	{
		Assert.True(KongregateAPI.Instance.IsSetUp);
		Play();
		Frames(20);
		Player.PlayerDied();
		// A single death must reach the analytics events as one Deaths entry with count 1.
		Assert.Contains(Countly.Instance.Events, e => e.Key == "Deaths" && e.Count == 1);
	}

	// Frames paced in real time, so the HTTP answers can arrive.
	static void RunRealTime(System.Func<bool> done)
	{
		// Each frame sleeps 5 ms, so the cap of 1000 frames allows about five seconds of real time
		// for the answers.
		RunUntil(() => { System.Threading.Thread.Sleep(5); return done(); }, 1000);
	}

	[Fact]
	public void WebLinksAskTheRedirectServiceAndOpenItsAddress()
	{
		// Port 0 lets the system pick a free port, which is read back for the proxy address.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var asked = new System.Collections.Concurrent.ConcurrentQueue<string>();
		var server = Task.Run(async () =>
		{
			// The server answers three connections, two for the first link and one for the second,
			// writing one request line to the queue per connection.
			for(int i = 0; i < 3; i++)
			{
				using var client = await listener.AcceptTcpClientAsync();
				var stream = client.GetStream();
				var request = new StreamReader(stream).ReadLine();
				asked.Enqueue(request);
				string body = "https://page.example/" + request.Split('=').Last().Split(' ')[0];
				var reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
				await stream.WriteAsync(reply);
			}
		});
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		try
		{
			Click("MainMenu_FACEBOOK");
			// One click opens two addresses, so the wait ends once both have arrived or the server
			// task has failed.
			RunRealTime(() => Application.OpenedURLs.Count == 2 || server.IsFaulted);
			Assert.Equal(new[] { "https://page.example/Facebook", "https://page.example/Facebook2" }, Application.OpenedURLs);
			Assert.Contains("redirect.php?device=NA&destination=Facebook", asked.First());

			Application.OpenedURLs.Clear();
			Click("MainMenu_TWITTER");
			RunRealTime(() => Application.OpenedURLs.Count == 1 || server.IsFaulted);
			// Leaving the app and running 60 more frames must open nothing beyond the one address.
			Engine.LeaveApp();
			Frames(60);
			Assert.Equal(new[] { "https://page.example/Twitter" }, Application.OpenedURLs);

			Click("MainMenu_STOLENGAME");
			// This link is asserted right after the click, without running frames or the server.
			Assert.Contains("GameStolen.html", Application.OpenedURLs.Last());
		}
		finally
		{
			// The default proxy is reset and the listener stopped even when an assertion fails, so
			// later tests do not inherit the loopback proxy.
			HttpClient.DefaultProxy = new WebProxy();
			listener.Stop();
		}
	}
}
