using UnityEngine;

/// <summary>
/// An on-screen button. The movement buttons pass their touches on to the player and light while
/// held; the others act when released: pause, the pause menu's resume and quit, the info book and its
/// chapters, and the keyboard layout in the options.
/// </summary>
public class Interface_Controls : MonoBehaviour
{
	public enum BUTTONTYPE
	{
		LEFTARROW, RIGHTARROW, JUMP, SHRINK, SHOOT,
		PAUSE, RESUME, QUIT, BOOK, CHAPTER, CLOSEBOOK, QWERTY, QWERTZ
	}
	
	private Game_Data gameData;
	
	public BUTTONTYPE myButton;
	public GameObject keyLight;
	public int chapter;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void DisplayKeyLight(bool touched)
	{
		keyLight.SetActive(touched);
	}
	
	void ButtonTouched(bool touched)
	{
		if(myButton <= BUTTONTYPE.SHOOT)
		{
			DisplayKeyLight(touched);
		}
		
		if(myButton == BUTTONTYPE.LEFTARROW)
			gameData.MoveButton(touched, DIRECTION.LEFT);
		else if(myButton == BUTTONTYPE.RIGHTARROW)
			gameData.MoveButton(touched, DIRECTION.RIGHT);
		else if(myButton == BUTTONTYPE.JUMP)
			gameData.thePlayer.JumpButton(touched);
		else if(myButton == BUTTONTYPE.SHRINK)
			gameData.ShrinkButton(touched);
		else if(myButton == BUTTONTYPE.SHOOT)
			gameData.thePlayer.FireButton(touched);
		else if(touched)
			return;
		else if(myButton == BUTTONTYPE.PAUSE)
		{
			gameData.PauseGame(true);
			gameData.OpenPauseMenu();
		}
		else if(myButton == BUTTONTYPE.RESUME)
			gameData.ClosePauseMenu();
		else if(myButton == BUTTONTYPE.QUIT)
			gameData.CloseGame();
		else if(myButton == BUTTONTYPE.BOOK)
		{
			// The book pauses the game while open; InfoBook resumes it once closed.
			gameData.theInterface.infoBook.OpenUp();
			if(gameData.theInterface.infoBook.busy)
			{
				gameData.PauseGame(true);
				gameData.theInterface.pauseButton.SetActive(false);
			}
		}
		else if(myButton == BUTTONTYPE.CHAPTER)
			gameData.theInterface.infoBook.SetText(chapter);
		else if(myButton == BUTTONTYPE.CLOSEBOOK)
			gameData.theInterface.infoBook.Close();
		else
			gameData.SetKeyboardType(myButton.ToString());
	}
	
	void OnTouchDown()
	{
		ButtonTouched(true);
	}
	
	void OnTouchUp()
	{
		ButtonTouched(false);
	}
	
	// Dragging onto an arrow or the shrink button presses it; jump and fire need a fresh touch.
	void OnTouchMove_In()
	{
		if(myButton <= BUTTONTYPE.RIGHTARROW || myButton == BUTTONTYPE.SHRINK)
			ButtonTouched(true);
	}
	
	void OnTouchMove_Out()
	{
		if(myButton <= BUTTONTYPE.SHOOT)
			ButtonTouched(false);
	}
	
	void OnMouseDown()
	{
		OnTouchDown();
	}
	
	void OnMouseUp()
	{
		OnTouchUp();
	}
}
