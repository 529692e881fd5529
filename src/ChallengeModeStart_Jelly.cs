/*
 * Starts the jelly boss challenge by switching on both barriers, turning on the player's hearts
 * and showing the start text.
 */
using UnityEngine;

public class ChallengeModeStart_Jelly : MonoBehaviour {
	
	private Game_Data gameData;
	public BossBarrier theBarrier;
	public BossBarrier theBarrier2;
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void StartChallenge()
	{
		theBarrier.TurnOn();
		theBarrier2.TurnOn();
		gameData.thePlayer.ActivateHearts();
		gameData.textFactory.DisplayText("StartJellyChallenge");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
