/*
 * A static wrapper over the Google Play Games platform and Unity's Social API. SignIn activates
 * and configures the platform, records the sign-in result in PlayerPrefs and loads achievements.
 * LoadCompleted fills a static list of completed achievement IDs, which HasAchievement reads, and
 * then sets Game_Data's googlePlayLoadedFully flag.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using System.Collections.Generic;

public class Gplay : MonoBehaviour
{
	private static bool activated;
    static List<string> completed = null;

	void Awake()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
		activated = true;
	}

    public static void SignIn()
    {
		if(!activated)
			GooglePlayGames.PlayGamesPlatform.Activate();
        Social.Active.localUser.Authenticate((bool success) =>
        {
            if(success)
				PlayerPrefs.SetInt("GPlay", 1);
			else
				PlayerPrefs.SetInt("GPlay", 0);
			// The flag is written once the answer is in.
			PlayerPrefs.Save();
        });
		// Also saved right away, before the callback has set the flag.
		PlayerPrefs.Save();
		
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        LoadCompleted();
        // When already authenticated, the LoadCompleted call above has started loading, so the
        // second sign-in and reload are skipped.
        if (IsAuthenticated()) return;

        Social.localUser.Authenticate((bool success) =>
        {
            LoadCompleted();
        });
    }
    

    public static bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    
    public static void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
	
    public static void GetAchievement(string achID)
	{
        Social.ReportProgress(achID, 100.0f, (bool success) =>
        {
        });
	}

	public static void LoadCompleted()
	{
        // Reset before the authentication check, so HasAchievement finds nothing until a load
        // finishes; when not authenticated, this method never sets the loaded flag.
        completed = new List<string>();
		if(!IsAuthenticated())
			return ;
        Social.LoadAchievements(achievements =>
        {
            if (achievements.Length > 0)
            { 
                foreach (IAchievement a in achievements)
                {
                    if (a.completed)
                        completed.Add(a.id);
                }
            }
            GameObject.Find("GAME_DATA").GetComponent<Game_Data>().googlePlayLoadedFully = true;
        });
    }

    public static bool HasAchievement(string achID)
    {
        if (IsAuthenticated())
        {
            // Only IDs reported as completed by the last finished load count.
            return completed.Contains(achID);
        }
        return false;
    }

	// Update is called once per frame
	void Update ()
	{
	}
}
