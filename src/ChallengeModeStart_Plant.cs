/*
 * Starts the plant boss challenge: it flags the boss for challenge mode, raises both barriers,
 * turns on the player's hearts, starts the fight and shows the start text.
 */
using UnityEngine;

public class ChallengeModeStart_Plant : MonoBehaviour {
	
	private Game_Data gameData;
	public BigPod_Script theBoss;
	public BossBarrier theBarrier;
	public BossBarrier theBarrier2;
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void StartChallenge()
	{
		// Set before StartFight so that call already sees challenge mode.
		theBoss.ChallengeMode = true;
		theBarrier.TurnOn();
		theBarrier2.TurnOn();
		gameData.thePlayer.ActivateHearts();
		theBoss.StartFight();
		gameData.textFactory.DisplayText("StartPlantChallenge");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
