/*
 * Handles touches on play menu buttons by type: switching menu states, starting or loading games,
 * and signing in or opening achievements on Google Play. Update keeps the Google Play status texts
 * in step with the sign-in state, and touches are ignored while the menu is moving.
 */
using UnityEngine;

public class PlayMenu_Buttons : MonoBehaviour
{
	#region Variables
	private Game_Data gameData;

	public int mySaveGame = 1;
	public enum PLAYMENU_BUTTONTYPE
	{
		BACK                = 0,
		NEWGAME             = 1,
		NEWGAME_CONFIRM_YES = 2,
		NEWGAME_CONFIRM_NO  = 3,
		LOADGAME            = 4,
		CHALLENGEMODE       = 5,
		PLAYCHALLENGEMODE   = 6,
		CREDITS             = 7,
		GAMECENTER          = 8,
		GOOGLEPLAY          = 9,
		STOLENGAME_BACK     = 10,
	}
	public PLAYMENU_BUTTONTYPE myButton;

	public Menu myMenu;
	public TextMesh gameCenterWarning;
	public TextMesh gameCenterNoWarning;
	public TextMesh googlePlayWarning;
	public TextMesh googlePlayNoWarning;
	public TextMesh googlePlayFirstTime;

	public bool triedToLogin = false;
	public GameObject achHolder;
	public GameObject achievementCollection;
	#endregion
	
	#region Unity Defaults
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		
		// Any button with a Game Center warning assigned removes itself as soon as it wakes.
		if(gameCenterWarning)
			Destroy(this.gameObject);

		if(googlePlayWarning != null)
		{
			googlePlayWarning.gameObject.SetActive(false);
			googlePlayFirstTime.gameObject.SetActive(false);
			googlePlayNoWarning.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if(googlePlayWarning)
		{
			// Before sign-in, a failed attempt shows the warning, and no attempt yet shows the
			// first-time text.
			if(!Gplay.IsAuthenticated() )
			{
				if(triedToLogin)
				{
					googlePlayWarning.gameObject.SetActive(true);
					googlePlayFirstTime.gameObject.SetActive(false);
				}
				else
				{
					googlePlayWarning.gameObject.SetActive(false);
					googlePlayFirstTime.gameObject.SetActive(true);
				}

				googlePlayNoWarning.gameObject.SetActive(false);
			}
			else
			{
				// only do this if it was activated!
				if(googlePlayWarning.gameObject.activeSelf)
				{
					// Turning the holder off and on again runs its disable and enable handlers
					// after sign-in succeeds.
					achHolder.SetActive(false);
					achHolder.SetActive(true);
				}
				
				googlePlayWarning.gameObject.SetActive(false);
				googlePlayFirstTime.gameObject.SetActive(false);
				googlePlayNoWarning.gameObject.SetActive(true);
			}
		}
	}
	#endregion

	#region Main Logic
	void OnEnable()
	{
	}

	void ButtonTouched(bool touched)
	{
		// Runs before the guard below, so this button closes its parent even while the menu is
		// moving.
		if(myButton == PLAYMENU_BUTTONTYPE.STOLENGAME_BACK)
		{
			transform.parent.gameObject.SetActive(false);
		}

		if(touched || myMenu.IsMoving())
           return;
        
		if(myButton == PLAYMENU_BUTTONTYPE.NEWGAME || myButton == PLAYMENU_BUTTONTYPE.LOADGAME)
		{
			// The chosen slot is set before the new game and load checks below read the save
			// file's percentage.
			gameData.SetSaveGame(mySaveGame);
		}

		if(myButton == PLAYMENU_BUTTONTYPE.GOOGLEPLAY)
		{
			if(!Gplay.IsAuthenticated())
			{
				// Marks the attempt so that Update shows the warning instead of the first-time
				// text if sign-in does not succeed.
				triedToLogin = true;
				Gplay.SignIn();
			}
			else
			{
				Gplay.ShowAchievements();
			}
		}

		// back button
		if(myButton == PLAYMENU_BUTTONTYPE.BACK)
		{
			myMenu.Change(GAMESTATE.MENU_MAIN);
		}

		else

		// new game
		if(myButton == PLAYMENU_BUTTONTYPE.NEWGAME)
		{
			// A save at 0 percent starts directly; any progress asks for confirmation first.
			if(gameData.SaveFile().getPercentage() == 0)
			{
				myMenu.NewGame();
			}
			else
			{
				this.myMenu.Change(GAMESTATE.MENU_PLAY_CONFIRM);
			}
		}

		else
		if(myButton == PLAYMENU_BUTTONTYPE.NEWGAME_CONFIRM_YES)
		{
			myMenu.NewGame();
		}

		else
		if(myButton == PLAYMENU_BUTTONTYPE.NEWGAME_CONFIRM_NO)
		{
			this.myMenu.Change(GAMESTATE.MENU_PLAY);
		}

		// challenge mode
		else
		if(myButton == PLAYMENU_BUTTONTYPE.CHALLENGEMODE)
		{
			if(gameData.SaveFileAlpha().ChallengeModeUnlocked() )
			{
				myMenu.Change(GAMESTATE.CHALLENGEMODE);
			}
		}

		// credits
		else
		if(myButton == PLAYMENU_BUTTONTYPE.CREDITS)
		{
			myMenu.Change(GAMESTATE.CREDITS);
		}

		// start challenge mode
		else
		if(myButton == PLAYMENU_BUTTONTYPE.PLAYCHALLENGEMODE)
		{
			myMenu.NewChallengeGame();
		}
		
		// load game
		else
		if(myButton == PLAYMENU_BUTTONTYPE.LOADGAME)
		{
			// Loading does nothing for a slot with no progress.
			if(gameData.SaveFile().getPercentage() > 0)
			{
				myMenu.LoadGame();
			}
		}
	}
	
	void OnMouseUp()
	{
		ButtonTouched(false);
	}
	#endregion
}
