/*
 * Results-screen button: a mouse or touch release runs the game's achievement check, starts
 * FinalRoomTrigger's closing fade and hides the button so it acts once.
 */
using UnityEngine;

public class FinishedGame_MenuButton : MonoBehaviour {
    public enum BOOLSTATE {
        TRUE,
        FALSE,
        NOTHING
    }

    public FinalRoomTrigger finalRoom;

    // Use this for initialization
	void Awake () {
	}
	
    void ButtonTouched(bool touched) {
        // Only a release, passed as false, acts.
        if(!touched) {
            Game_Data gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
            gameData.CheckKongregateAchievements();

            finalRoom.MenuButtonClicked();
            gameObject.SetActive(false);
        }
    }

    void OnMouseUp() {
        OnTouchUp();
    }

    void OnTouchUp() {
        ButtonTouched(false);
    }
}
