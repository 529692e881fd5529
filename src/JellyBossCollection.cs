/*
 * Runs the four-blob final boss. Each blob reports in through JellyActivated, and at the fourth
 * report the fight begins with FinishedShooting(null). FinishedShooting counts volleys in progress
 * and, when none remain, picks one or two living blobs to shoot next. It also clears
 * achievementComplete for good once any two living blobs differ by more than one heart. JellyDead
 * removes a blob from the rotation, and JellyFinishedDying counts finished death animations and
 * runs the ending at the fourth.
 */
using UnityEngine;
using System.Collections.Generic;

public class JellyBossCollection : MonoBehaviour {
	
	private Game_Data gameData;
	
	public Controls player;
	public List<JellyBoss> jellyBosses;
	public MovingPlatform movingPlatform;
	
	private int jellysActivated = 0;
	private int jellysCurrentlyShooting = 0;
	
	public LightExplosion myLight;
	
	private int trueDeaths = 0;
	
	public string DeadBoss_Text = "JellyBoss_Dead";
	
	/// <summary>
	/// Starts true and is only ever set to false, so a single gap of more than one heart after any
	/// volley loses the achievement.
	/// </summary>
	bool achievementComplete = true;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable()
	{
		myLight.gameObject.SetActive(false);
	}
	
	public void JellyActivated()
	{
		gameData.FreezePlayer(false);
		jellysActivated++;
		movingPlatform.TurnOn();
		if(jellysActivated == 4)
		{
			//WHOLE BOSS IS LIVE!
			if(gameData.inChallengeMode)
				gameData.DataRecord("ChallengeJelly_Start");
			else
				gameData.DataRecord("NormalJelly_Start");
			
			gameData.thePlayer.ActivateHearts();
			
			// jellysCurrentlyShooting is still 0 here, so this call drops it to -1, passes the
			// check below and starts the first volley; null means no blob is excluded.
			FinishedShooting(null);
		}
	}
	
	public void JellyDead(JellyBoss jelly)
	{
		jellyBosses.Remove(jelly);
		// A blob that dies mid-volley never finishes it, so its death counts as the finish and starts
		// new shooters if it leaves none running. One that dies between volleys was not counted.
		if(jelly.shooting)
			FinishedShooting(null);
	}
	
	public void JellyFinishedDying()
	{
		trueDeaths++;
		if(trueDeaths == 4)
		{	
			gameData.FreezePlayer(false);
			
			myLight.gameObject.SetActive(true);
			myLight.exploding = true;
			
			if(!gameData.inChallengeMode)
			{
				gameData.DataRecord("NormalJelly_Killed");
				gameData.textFactory.DisplayText(DeadBoss_Text);
				gameData.SaveFile().SetJellyBossDead();
			}
			else
			{
				// The recorded event depends on the alpha save file, while the popup depends on
				// AchievementManager, so the two checks can give different answers.
				if(!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_ChallengeMode))
				{
					gameData.DataRecord("Achievement_ChallengeMode");
				}
				else
				{
					gameData.DataRecord("ChallengeMode_CompletedAgain");
				}
				//Show Achievement
				if(!AchievementManager.HasAchievement(AchID.Achievement_ChallengeMode))
				{
					AchievementManager.GetAchievement(AchID.Achievement_ChallengeMode);
					gameData.CreatePopup("Challenge Mode Complete! Congraulations!\nAchievement Unlocked!");
				}
				else
				{
					gameData.CreatePopup("Challenge Mode Complete! Congraulations!");
				}
				
				gameData.CheckKongregateAchievements();
				myLight.GoToMenu();
			}
			
			if(achievementComplete)	//SHOW SPECIAL ACHIEVEMENT IS THIS IS CONNECTED.
			{
				gameData.textFactory.ClearAfterCurrent();
				if(!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_JellyBoss))
				{
					//achievement jelly boss complete without attaching hearts to it
					AchievementManager.GetAchievement(AchID.Achievement_JellyBoss);
					gameData.DataRecord("Achievement_JellyBoss");
					gameData.CreatePopup("Defeat the final boss, with all enemies staying within 1 heart of each other. \nAchievement Unlocked!","Achievement_JellyBoss");
				}
				else
				{
					gameData.CreatePopup("Defeat the final boss, with all enemies staying within 1 heart of each other.","Achievement_JellyBoss");
				}
			}
		}
	}
	
	public void FinishedShooting(JellyBoss lastShooter)
	{	
		//is the boss connected?  enemies within 1 heart of each other
		foreach (JellyBoss boss in jellyBosses)
		{
			if(boss == null) 
				continue ;
			
			foreach (JellyBoss otherBoss in jellyBosses)
			{
				if(otherBoss == boss || otherBoss == null) 
					continue ;
				
				if(Mathf.Abs(boss.myHearts.GetHealth() - otherBoss.myHearts.GetHealth()) > 1)
				{
					achievementComplete = false;
				}
			}
		}
		
		jellysCurrentlyShooting--;
		
		// Returns while another volley is still running or when no blobs are left.
		if(jellysCurrentlyShooting > 0 || jellyBosses.Count == 0)
		{
			return ;
		}
		
		if(jellyBosses.Count == 1)	//Only one blob can shoot at a time
		{
			// The bullet count is 5 minus the number of living blobs: four alive each fire 1,
			// three fire 2, two fire 3, and a lone blob fires 4.
			jellyBosses[0].SetCanShoot(5-jellyBosses.Count);
			
			jellysCurrentlyShooting = 1;
		}
		else
		{
			// blob1 is never the last shooter. blob2 differs from blob1 and, when more than two
			// blobs remain, from the last shooter too. With exactly two alive, that second rule is
			// dropped, because the only candidate left is the last shooter.
			int blob1 = Random.Range(0,jellyBosses.Count);
			
			while(jellyBosses[blob1] == lastShooter)
			{
				blob1 = Random.Range(0,jellyBosses.Count);
			}
			
			int blob2 = blob1;
			while(blob2 == blob1 || (jellyBosses.Count > 2 && jellyBosses[blob2] == lastShooter))
			{
				blob2 = Random.Range(0,jellyBosses.Count);
			}
			
			jellyBosses[blob1].SetCanShoot(5-jellyBosses.Count);
			jellyBosses[blob2].SetCanShoot(5-jellyBosses.Count);
			
			// Two volleys must now finish before the next pick.
			jellysCurrentlyShooting = 2;
		}
	}

    // Update is called once per frame
    void Update () {
	
	}
}
