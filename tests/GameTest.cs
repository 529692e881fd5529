using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start program does, in a fresh data folder, and drives it as a player would.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "platformer-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() { Launch(); }

	protected void Launch()
	{
		Program.Start(dataPath);
		Frames(5);
	}

	protected static Game_Data Data { get { return GameObject.Find("GAME_DATA").GetComponent<Game_Data>(); } }
	protected static Controls Player { get { return Data.thePlayer; } }
	protected static Menu TheMenu { get { return Data.gameControl.theMenu; } }
	protected static SaveIO.SaveFile Save { get { return Data.SaveFile(); } }
	protected static Transform Room { get { return Player.currentRoom.transform; } }

	protected static void Frames(int count) { Program.Frames(count); }
	protected static GameObject Find(string name)
	{
		var go = GameObject.Find(name);
		Assert.True(go != null, "nothing active is named " + name);
		return go;
	}
	// Clicks a button that the start's screen lists, as a player can.
	protected static void Click(string name)
	{
		string buttons = Program.Screen().Split("\nButtons:")[1].Split('\n')[0] + ",";
		Assert.True(buttons.Contains(" " + name + ","), name + " is not among the buttons in view:" + buttons);
		Engine.Click(Find(name));
		Frames(1);
	}
	// Clicks a menu button and waits for the camera to reach the menu it scrolls to.
	protected static void ClickAndSettle(string name)
	{
		Click(name);
		RunUntil(() => !TheMenu.IsMoving());
	}
	protected static void RunUntil(Func<bool> done, int maxFrames = 3000)
	{
		for(int i = 0; i < maxFrames && !done(); i++) Frames(1);
		Assert.True(done(), "still waiting after " + maxFrames + " frames");
	}
	protected static void Hold(string key, int frames)
	{
		Engine.PressKey(key);
		Frames(frames);
		Engine.ReleaseKey(key);
		Frames(1);
	}
	protected static string SaveText(string file) { return File.ReadAllText(Path.Combine(Application.persistentDataPath, file)); }

	// A new game in the slot, from the main menu to the intro room.
	protected static void NewGame(int slot = 1)
	{
		ClickAndSettle("MainMenu_PLAY");
		Click("PlayMenu_NEWGAME" + slot);
		RunUntil(() => Player != null);
		Frames(2);
	}

	// A new game past the intro, then the player put in the room at the door.
	protected static void Play(string room = "ROOM_A1", string door = "RightDoor")
	{
		NewGame();
		Click("SkipCinematic");
		RunUntil(() => !Data.textFactory.IsPlaying(), 600);
		Data.NewPlayer(room, door);
		Frames(2);
	}

	// A fireball of the level, sent at the target as if it had flown there.
	protected static void Fire(int level, GameObject target)
	{
		var fireball = UnityEngine.Object.Instantiate(Player.Fireball_Prefab, target.transform.position, Quaternion.identity);
		fireball.GetComponent<Fireball_Script>().SetLevel(level);
		Frames(1);
	}

	protected static void WalkTo(float x)
	{
		string key = x > Player.transform.position.x ? "right" : "left";
		Engine.PressKey(key);
		RunUntil(() => Mathf.Abs(Player.transform.position.x - x) < 0.1f, 300);
		Engine.ReleaseKey(key);
		Frames(1);
	}

	// Fires with the x key at the target from where the player stands, jumping first to the target's
	// height when it is higher, and waits for the landing.
	protected static void ShootAt(Transform target)
	{
		bool right = target.position.x > Player.transform.position.x;
		// A positive x scale faces left.
		if(right != Player.transform.localScale.x < 0) Hold(right ? "right" : "left", 1);
		if(target.position.y > Player.transform.position.y + 0.25f)
		{
			Hold("z", 1);
			RunUntil(() => Player.transform.position.y >= target.position.y - 0.3f || Player.GetComponent<Rigidbody>().velocity.y <= 0, 90);
		}
		Hold("x", 1);
		RunUntil(() => Player.grounded, 120);
		Frames(10);
	}

	// Shoots at the target from the spot, whenever it shows, until its hearts are gone.
	protected static void Kill(Transform target, Life_Point_Collection hearts, float spot)
	{
		for(int i = 0; i < 20 && !hearts.IsDead(); i++)
		{
			WalkTo(spot);
			RunUntil(() => target.gameObject.activeInHierarchy, 600);
			ShootAt(target);
		}
		Assert.True(hearts.IsDead(), target.name + " is still alive");
	}

	// The plants and the pod fall to the player's shots in the order Green, Red, White, the pod after each.
	protected static void BeatThePlants(BigPod_Script pod)
	{
		foreach(var plant in new[] { pod.GreenPlant, pod.RedPlant, pod.WhitePlant })
		{
			Kill(plant.transform, plant.myHearts, plant.transform.position.x - 2);
			int health = pod.myHearts.GetHealth();
			for(int i = 0; i < 10 && pod.myHearts.GetHealth() == health; i++) { WalkTo(pod.transform.position.x + 2); ShootAt(pod.transform); }
			Assert.Equal(health - 1, pod.myHearts.GetHealth());
		}
	}

	// Round after round, one shot a blob from the gap beside it, so they stay within a heart of each
	// other.
	protected static void KillBlobs(System.Collections.Generic.List<JellyBoss> blobs)
	{
		float middle = Player.currentRoom.transform.position.x;
		for(int round = 0; round < 5; round++)
			foreach(var blob in blobs)
				for(int i = 0, health = blob.myHearts.GetHealth(); i < 5 && health > 0 && blob.myHearts.GetHealth() == health; i++)
				{
					WalkTo(middle + (blob.transform.position.x < middle ? -4 : 4));
					ShootAt(blob.transform);
				}
		Assert.All(blobs, b => Assert.True(b.myHearts.IsDead(), b.name + " is still alive"));
	}

	protected static void DismissPopups()
	{
		for(int i = 0; i < 5 && Data.popupOnScreen; i++) { Click("Popup(Clone)"); Frames(2); }
	}

	public void Dispose()
	{
		try { Directory.Delete(dataPath, true); } catch(IOException) { }
		Assert.Empty(Engine.Errors);
	}
}
