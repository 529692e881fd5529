using UnityEngine;

/// <summary>
/// The intro cinematic: it holds the player for cinematicTime seconds, then ends as the skip button
/// does, moving the player to the second room.
/// </summary>
public class InitialCinematic : MonoBehaviour
{
	private Game_Data gameData;
	
	public string Room2 = "ROOM_A2";
	public string Room2Door;
	public float cinematicTime = 10;
	public SkipCinematic skipButton;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Start()
	{
		// Undone by SkipCinematic when the cinematic ends or is skipped.
		gameData.thePlayer.overrideAnimations = true;
		gameData.thePlayer.overrideMovement = true;
		gameData.stopCounting = true;
		gameData.dontSave = true;
		gameData.FreezePlayer(true);
	}
	
	void Update()
	{
		cinematicTime -= gameData.GetDelta();
		if(cinematicTime <= 0)
		{
			skipButton.SendMessage("ButtonTouched", false);
		}
	}
}
