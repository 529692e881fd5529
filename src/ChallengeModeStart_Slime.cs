/*
 * Starts the slime boss challenge by raising its barrier, turning on the player's hearts and
 * showing the start text.
 */
using UnityEngine;

public class ChallengeModeStart_Slime : MonoBehaviour {
	
	private Game_Data gameData;
	public SlimeBoss theBoss;
	public BossBarrier theBarrier;
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void StartChallenge()
	{
		theBarrier.TurnOn();
		gameData.thePlayer.ActivateHearts();
		gameData.textFactory.DisplayText("StartSlimeChallenge");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
