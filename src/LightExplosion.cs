/*
 * Ends a boss fight. While exploding it freezes the player and grows each light until one reaches
 * maxSize, then waits for the story text to finish and releases the player. With no room set it
 * respawns the player after the boss win; NextLocation sends the player to a challenge room
 * instead, and GoToMenu closes the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class LightExplosion : MonoBehaviour {
	
	private Game_Data gameData;
	
	public Controls player;
	public float maxSize = 50f;
	public float speed = 1.0f;
	public bool exploding = false;
	
	private bool respawnPlayer = false;
	
	private string difRoom = "";
	private string difDoor = "";
	private int health = 3;
	
	public List<GameObject> lightList;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void NextLocation(string theRoom, string theDoor)
	{
		difRoom = theRoom;
		difDoor = theDoor;
		// Health is read when this is called and applied again after the player is recreated in
		// the next room.
		health = gameData.thePlayer.myHearts.GetHealth();
	}
	
	public void GoToMenu()
	{
		difRoom = "Menu";
	}
	
	// Update is called once per frame
	void Update () {
		if(exploding == true)
		{
			// While the player's frozen position is zero, freezes them and clears respawnPlayer.
			if(gameData.thePlayer.frozenPos == Vector3.zero)
			{
				respawnPlayer = false;
				gameData.thePlayer.FreezePosition();
				gameData.FreezePlayer(true);
			}
			
			
			if(respawnPlayer == true)
			{
				//wait for the text to finish playing
				if(gameData.textFactory.IsPlaying())
				{
					return;
				}
				
				gameData.dontSave = false;
				gameData.popupOnScreen = false;
				gameData.PauseGame(false);
				gameData.FreezePlayer(false);
				gameData.thePlayer.UnFreezePosition();
				
				if(difRoom != "")
				{
					if(difRoom == "Menu")
					{
						gameData.CloseGame();
						return;
					}
					else
					{
						gameData.inChallengeMode = true;
						gameData.NewPlayer(difRoom, difDoor);
						// Starts whichever challenge component the arrival door carries, checking
						// slime, then spider, then jelly.
						if(gameData.thePlayer.currentDoor.GetComponent("ChallengeModeStart_Slime") != null)
						{
							gameData.thePlayer.currentDoor.GetComponent<ChallengeModeStart_Slime>().StartChallenge();
						}
						else if(gameData.thePlayer.currentDoor.GetComponent("ChallengeModeStart_Spider") != null)
						{
							gameData.thePlayer.currentDoor.GetComponent<ChallengeModeStart_Spider>().StartChallenge();
						}
						else if(gameData.thePlayer.currentDoor.GetComponent("ChallengeModeStart_Jelly") != null)
						{
							gameData.thePlayer.currentDoor.GetComponent<ChallengeModeStart_Jelly>().StartChallenge();
						}
						gameData.thePlayer.SetChallengeHealth(health);
					}
				}
				else
				{
					gameData.Respawn_FromBossWin();
				}
			}
			else
			{
				foreach(GameObject obj in lightList)
				{
					obj.transform.localScale += new Vector3(speed * gameData.GetCoreDelta(), speed * gameData.GetCoreDelta(), 0);
					if(obj.transform.localScale.x >= maxSize)
					{
						respawnPlayer = true;
					}
				}
			}
		}
	}
}
