/*
 * When an object tagged Player enters the trigger, shows an all-runes popup, queues a story entry,
 * marks challenge mode unlocked in the save and destroys the parent object.
 */
using UnityEngine;

public class keyCollect : MonoBehaviour
{
	private Game_Data gameData;

	// Use this for initialization
	void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.gameObject.tag != "Player")
			return;

		// The branches differ in popup text, story entry, and whether UnlockChallengeMode is
		// called on the alpha save.
		if (gameData.SaveFileAlpha ().ChallengeModeUnlocked ()) {
			gameData.CreatePopup ("All Runes Found!\nChallenge Mode Unlocked..\nagain!");
			gameData.textFactory.DisplayText ("RuneRoom_AllRunes_AlreadyDone");
            gameData.SaveFile().SetUnlockedChallengeMode();
		} else {
			gameData.CreatePopup ("All Runes Found!\nChallenge Mode Unlocked!\nAccess it in the Main Menu!");
			gameData.textFactory.DisplayText ("RuneRoom_AllRunes");
			gameData.SaveFileAlpha ().UnlockChallengeMode ();
			gameData.SaveFile().SetUnlockedChallengeMode();
		}

		Destroy (this.gameObject.transform.parent.gameObject);
	}
}
