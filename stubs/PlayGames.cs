// Stand-in for the Play Games plugin and its sign-in and achievements service: not signed in unless a
// test's own call says so (PlayGamesPlatform.SignInAccepted); it keeps the progress reported to it and
// counts the times its achievements list was shown. The empty types are those src/GooglePlayGames and
// src/Com name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}

	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
		public static bool DebugLogEnabled;
		public static bool SignInAccepted;
		public static int AchievementsShown;
		public static readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
		bool signedIn;

		public static void Activate() { UnityEngine.Social.Active = Instance; }
		/// <summary>
		/// The configuration is ignored here, where the plugin would keep it for the platform it
		/// sets up.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }
		internal static void ResetService() { SignInAccepted = false; AchievementsShown = 0; Progress.Clear(); Instance.signedIn = false; }

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }
		/// <summary>
		/// No sign-in screen is shown: the callback runs at once, with whatever SignInAccepted
		/// holds.
		/// </summary>
		public void Authenticate(Action<bool> callback) { signedIn = SignInAccepted; callback(signedIn); }

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if(signedIn) Progress[id] = Math.Max(progress, Progress.TryGetValue(id, out var p) ? p : 0);
			callback(signedIn);
		}
		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(Progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
		}
		public void ShowAchievementsUI() { if(signedIn) AchievementsShown++; }

		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100; } }
		}
	}

	public class PlayGamesLocalUser { public class PlayerStats { } }
	public class TokenClient { }
}

namespace GooglePlayGames.Native.PInvoke { public class PlatformConfiguration { } }
namespace GooglePlayGames.BasicApi { public enum CommonStatusCodes { Success } public enum ResponseStatus { Success } }
namespace GooglePlayGames.BasicApi.Events { public interface IEvent { } }
namespace GooglePlayGames.BasicApi.Multiplayer { public class Invitation { } public class TurnBasedMatch { } }
namespace Com.Google.Android.Gms.Common.Api { public class Status { } public class PendingResult<R> { } public class GoogleApiClient { } }
namespace Com.Google.Android.Gms.Games.Stats { public class Stats_LoadPlayerStatsResultObject { } public class PlayerStats { } }
