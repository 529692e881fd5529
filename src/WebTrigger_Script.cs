/*
 * Starts the spider boss fight the first time the player enters this trigger after each enable. It
 * activates the player's hearts, shows the intro text outside challenge mode, calls FightStarted
 * on the queen and turns on the barrier.
 */
using UnityEngine;

public class WebTrigger_Script : MonoBehaviour
{
	private Game_Data gameData;
	public QueenSpider_Script queenSpider;
	public BossBarrier bossBarrier;
	
	private bool started;
	
	public string textToShow = "SpiderBoss_FightStarted";
	
	// Use this for initialization
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable()
	{
		// Clearing the flag on every enable lets a re-enabled room start the fight again.
		started = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player" && started == false)
		{
			started = true;
			
			gameData.thePlayer.ActivateHearts();
			
			if (!gameData.inChallengeMode)
			{
				gameData.textFactory.DisplayText(textToShow);
			}
			
			queenSpider.FightStarted();
			bossBarrier.TurnOn();
		}
	}
	
	void OnDrawGizmos()
	{
		
	}
	
}
