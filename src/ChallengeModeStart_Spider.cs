/*
 * Starts the spider boss challenge by raising its barrier, turning on the player's hearts and
 * showing the start text.
 */
using UnityEngine;

public class ChallengeModeStart_Spider : MonoBehaviour {
	private Game_Data gameData;
	public QueenSpider_Script theBoss;
	public BossBarrier theBarrier;
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void StartChallenge()
	{
		theBarrier.TurnOn();
		gameData.thePlayer.ActivateHearts();
		gameData.textFactory.DisplayText("StartSpiderChallenge");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
