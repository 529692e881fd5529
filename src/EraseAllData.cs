/*
 * Acts as one button of the erase-data menu. myButton decides what a touch does: open the erase
 * confirmation, reset save files 0 to 2 and the alpha save before returning to the main menu, or
 * go back to options.
 */
using UnityEngine;

public class EraseAllData : MonoBehaviour {
	private Game_Data gameData;
	
	public enum BOOLSTATE
	{
		TRUE,
		FALSE,
		NOTHING
	};
	
	public enum MENU_BUTTONTYPE
	{
		YES,
		QUESTION,
		NO
	};
	public MENU_BUTTONTYPE myButton;
	public Menu myMenu;
	
	// Use this for initialization
	void Awake () {
		gameData = (Game_Data)GameObject.Find ("GAME_DATA").GetComponent (typeof(Game_Data));
	}
	
	void OnEnable () {
	
	}
	
	void ButtonTouched(bool touched) {
		// Touches are dropped while the menu is moving, so a press cannot start a second change
		// mid-transition.
		if(myMenu.IsMoving()) {
			return;
		}
		
		if(myButton == MENU_BUTTONTYPE.QUESTION) {
			myMenu.Change(GAMESTATE.MENU_ERASE_CONFIRM);
		}
		else if(myButton == MENU_BUTTONTYPE.YES) {
			gameData.SaveFile(0).NewGame();
			gameData.SaveFile(1).NewGame();
			gameData.SaveFile(2).NewGame();
			gameData.SaveFileAlpha().NewAlphaGame();
			
			myMenu.Change(GAMESTATE.OPTIONS);
			
			myMenu.Change(GAMESTATE.MENU_MAIN);
			myMenu.UpdateData();
		}
		else if(myButton == MENU_BUTTONTYPE.NO) {
			myMenu.Change(GAMESTATE.OPTIONS);
		}
	}
	
	void OnMouseUp() {
		ButtonTouched(false);
	}
}
