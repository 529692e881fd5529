/*
 * Shows a story text once when the player or a fireball enters this trigger. The text shows only
 * if the save file's progress matches myTrigger. Once it fires, the object destroys itself.
 * Entries that are rejected leave it in place, so it can fire on a later entry after the condition
 * becomes true.
 */
using UnityEngine;

public class StoryTrigger : MonoBehaviour {
	public enum TriggerNeeded {None, 
		Fireball1_NotHave, 
		Fireball1_Have,
		Jump_NotHave,
		DoubleJump_NotHave,
		DoubleJump_Have_Shrink_NotHave,
		Water_NotHave,
		Dash_NotHave,
		Dash_Have,
		Dash_Have_Wand3_NotHave,
		JellyBossDead,
		JellyBossNotDead
	};
	public enum TriggerObject {Player,Fireball};

	Game_Data gameData;
	
	public string TextToShow;
	public bool dropPlayer;
	public bool clearText;
	public TriggerNeeded myTrigger;
	public TriggerObject myTriggerObject;
	
	void Awake () {
		gameData=GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Start () {
	}
	
	private bool TriggerAccepted() {
		// Challenge mode turns off every story trigger, whatever the condition.
		if (gameData.inChallengeMode) {
			return false;
		}
		// Each case checks spells or boss state in the save file. TriggerNeeded.None falls to the
		// default and always passes.
		switch (myTrigger) {
			case TriggerNeeded.Fireball1_Have:
				return gameData.SaveFile().HasSpell("Fireball1");
			case TriggerNeeded.Fireball1_NotHave:
				return !gameData.SaveFile().HasSpell("Fireball1");
			case TriggerNeeded.Water_NotHave:
				return !gameData.SaveFile().HasSpell("Water");
			case TriggerNeeded.Jump_NotHave:
				return !gameData.SaveFile().HasSpell("Jump1");
			case TriggerNeeded.DoubleJump_NotHave:
				return !gameData.SaveFile().HasSpell("Jump2");
			case TriggerNeeded.DoubleJump_Have_Shrink_NotHave:
				return gameData.SaveFile().HasSpell("Jump2") && !gameData.SaveFile().HasSpell("Shrink");
			case TriggerNeeded.Dash_NotHave:
				return !gameData.SaveFile().HasSpell("Dash");
			case TriggerNeeded.Dash_Have:
				return gameData.SaveFile().HasSpell("Dash");
			case TriggerNeeded.JellyBossDead:
				return gameData.SaveFile().jellyBossDead;
			case TriggerNeeded.Dash_Have_Wand3_NotHave:
				return gameData.SaveFile().HasSpell("Dash") && !gameData.SaveFile().HasSpell("Fireball3");
			case TriggerNeeded.JellyBossNotDead:
				return !gameData.SaveFile().jellyBossDead;
			default:
				return true;
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		// A collider tagged Player or Fireball is accepted only when it matches myTriggerObject.
		// Any other tag is rejected just below.
		if(collider.gameObject.tag=="Player" && myTriggerObject!=TriggerObject.Player) {
			return;
		}
		if(collider.gameObject.tag=="Fireball" && myTriggerObject!=TriggerObject.Fireball) {
			return;
		}
		if ((collider.gameObject.tag!="Player" && collider.gameObject.tag!="Fireball") || !TriggerAccepted()) {
			return;
		}
		if(clearText) {
			// ClearAfterCurrent runs before the new text is queued.
			gameData.textFactory.ClearAfterCurrent();
		}
		gameData.textFactory.DisplayText(TextToShow);
		// dropPlayer applies only when the entering object is the player, not a fireball.
		if(collider.gameObject.tag=="Player" && dropPlayer) {
			gameData.thePlayer.dropDown=true;
		}
		Destroy(gameObject);
	}
	
	void Update () {
	}
}
