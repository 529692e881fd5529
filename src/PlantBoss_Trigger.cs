/*
 * Starts the plant boss fight the first time the player enters. It disables its collider so it
 * fires only once, then turns on the player's hearts, the boss's pods and both barriers, and shows
 * story text outside challenge mode.
 */
using UnityEngine;

public class PlantBoss_Trigger : MonoBehaviour {
	
	private Game_Data gameData;
	
	public BigPod_Script bigPod;
	public BossBarrier bossBarrier;
	public BossBarrier bossBarrier2;
	
	public string storyTrigger;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			GetComponent<Collider>().enabled = false;
			
			gameData.thePlayer.ActivateHearts();
			bigPod.StartFight();
			bossBarrier.TurnOn();
			bossBarrier2.TurnOn();
			
			if(gameData.inChallengeMode == false)
			{
				gameData.textFactory.DisplayText(storyTrigger);
			}
		}
	}
	
	void OnDrawGizmos()
	{
		
	}
}
