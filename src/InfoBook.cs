/*
 * Drives an in-game book that, when the INFO spell is owned or challenge mode is on, slides to a
 * center point and flashes a white overlay to swap itself for the map, then runs the same steps in
 * reverse on close. OpenUp and Close only choose a starting ActionType, and Update moves to the
 * next phase each time a move arrives or a fade completes, so the object must stay active for a
 * transition to finish. The public open and busy flags report progress to other code. SetText
 * fills the info page for one of four chapter IDs.
 */
using UnityEngine;

public class InfoBook: MonoBehaviour{
 
	/// <summary>
	/// open is set only once the map is fully shown and is cleared by Close; busy stays true for
	/// any running transition and is cleared only at the end of FlashDown or MoveBookDown.
	/// </summary>
	public bool open;
	public bool busy;
	public bool bigBookOpen;
	public GameObject myBigBook;
	public GameObject centerPos;
	public GameObject theFlash;
	public TextMesh titleText;
	public TextMesh tableOfContents;
	public TextMesh infoText;
	public TextMesh closeText;
	
	
	//Map
	public Map theMap;
	
	/// <summary>
	/// Current phase of the open/close sequence; None means idle.
	/// </summary>
	private InfoBook.ActionType myAction = InfoBook.ActionType.None;
	
	/// <summary>
	/// Opening runs MoveBookUp, FlashUp, FlashDown, then rests in CurrentlyOpen. Closing runs
	/// FlashUp2, FlashDown2, MoveBookDown, then returns to None.
	/// </summary>
	public enum ActionType{
		None, MoveBookUp, FlashUp, FlashDown, CurrentlyOpen, FlashUp2, FlashDown2, MoveBookDown
	}
	
	private Game_Data gameData;
	
	/// <summary>
	/// Captured on every enable; MoveBookDown returns the book to this point.
	/// </summary>
	private Vector3 startingPos;
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable(){
		// The flash starts fully transparent so FlashUp ramps up from 0. Because sharedMaterial is
		// edited, every renderer sharing that material changes with it.
		theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1,0);
		startingPos = gameObject.transform.position;
		titleText.text = string.Empty;
		tableOfContents.text = string.Empty;
		infoText.text = string.Empty;
		closeText.text = string.Empty;
		myBigBook.SetActive(false);
		
		// Sets the book's own alpha from the same condition OpenUp checks, so a hidden book also
		// ignores OpenUp.
		CheckBook();
	}
	
	public void CheckBook(){
		// The book is made invisible (alpha 0) unless the INFO spell is owned or challenge mode is
		// active.
		if(!gameData.SaveFile().HasSpell("INFO") && !gameData.inChallengeMode){
			gameObject.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1,0);
		}
		else{
			gameObject.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1,1);
		}
	}
	
	public void OpenUp(){
		// When the condition fails nothing changes: myAction and busy keep their previous values.
		if(gameData.SaveFile().HasSpell("INFO") || gameData.inChallengeMode){
			myAction = InfoBook.ActionType.MoveBookUp;
			busy = true;
		}
	}
	
	public void Close(){
		// The map is hidden at once, before the flash covers the screen, and open is cleared so
		// callers see the book as closing.
		theMap.gameObject.SetActive(false);
		open = false;
		busy = true;
		myAction = InfoBook.ActionType.FlashUp2;
	}
	
	/// <summary>
	/// IDs 0 and 2 depend on platform, while 1 and 3 are the same everywhere. Any other ID leaves
	/// infoText unchanged.
	/// </summary>
	public void SetText(int textID){
		
		//若是手機/平板，有觸控的Version
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android){
			//第一頁若是控制頁
			if(textID == 0){
				infoText.text = "Chapter 1. Controls\n\nMovement is made by\ntapping the 'Arrow'\nrunes on the bottom\nleft.\nA jump can be made\nby tapping the 'Up'\nrune in the bottom\nright\nFurther spells will\nbe activated using\nthe other two buttons\nonce they are\nunlocked.";
			}
			//第三頁是技能頁
			else if(textID == 2){
				infoText.text = "Chapter 3. Upgrades\n\nFireballs can destroy\nenemies/barriers and\nare activated by the\n'Fire' Rune below.\n\nShrink can be used to\nget in small areas. It\nis activated by the\nsmaller 'Down' rune \nbelow.\n\nDash is activated by\ndouble tapping the\nmovement buttons.";
			}
		}
		//不是手機/平板 (電腦)
		else{
			if(textID == 0){
				// Only the jump key named in the text changes with the keyboard layout: 'Y' for
				// QWERTZ and 'Z' for any other value.
				if(gameData.GetKeyboardType() == "QWERTZ"){
					infoText.text = "Chapter 1. Controls\n\nMovement is made using\nthe Arrow Keys\n\nA jump can be made\nby pressing 'Y'\n\nFurther spells will\nbe activated later\nand will use 'X' and\nthe Down Arrow\nwhen unlocked.";
				}
				else{
					infoText.text = "Chapter 1. Controls\n\nMovement is made using\nthe Arrow Keys\n\nA jump can be made\nby pressing 'Z'\n\nFurther spells will\nbe activated later\nand will use 'X' and\nthe Down Arrow\nwhen unlocked.";
				}
			}
			else if(textID == 2){
				infoText.text = "Chapter 3. Upgrades\n\nFireballs can destroy\nenemies/barriers and\nare activated with the\n'X' Key.\n\nShrink can be used to\nget in small areas. It\nis activated by with\nthe Down Arrow\n\nDash is activated by\ndouble tapping the\nmovement Key.";
			}
		}
		
		//第二頁都一樣
		if(textID == 1){
			infoText.text = "Chapter 2. Enemies\n\nEnemies come in many\ncolors. You must get\nstronger if you expect\nto hurt them.\n\nGreen Enemies cannot\nhurt you but all other\nenemies are deadly.\n\nSome white enemies \nhave added effects\nsuch as\nindestructable bullets";
		}
		//第四頁都一樣
		else if(textID == 3){
			// The rune total 20 is written into this text, and InterfaceText shows "/ 20" as well,
			// so both must change together.
			infoText.text = "Chapter 4. Runes\n\nThese strange objects\nhold great magical\npower. \n\n\nThere are " + 20 + " of them\nhidden in the dungeon.\n\n\nCollect these and\nsomething amazing\n'might' happen!";
		}
	}
	
	void Update(){
		if(myAction == InfoBook.ActionType.MoveBookUp){
			busy = true;
			// Moves at most 10 × core delta per frame. MoveTowards returns the target exactly once
			// it is within one step, so the equality check ends the phase.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, centerPos.transform.position, 10 * gameData.GetCoreDelta());
			if(gameObject.transform.position == centerPos.transform.position){
				myAction = InfoBook.ActionType.FlashUp;
			}
		}else if(myAction == InfoBook.ActionType.FlashUp){
			// Alpha rises by 750/255 per unit of core delta. For example, a delta of 0.02 gives
			// about 0.059 per frame, so 0 to 1 takes about 17 frames. Color does not clamp, so
			// alpha can overshoot past 1, and FlashDown then fades from that value.
			theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1, theFlash.GetComponent<Renderer>().sharedMaterial.color.a + (750 * gameData.GetCoreDelta() / 255));
			if(theFlash.GetComponent<Renderer>().sharedMaterial.color.a >= 1){
				// While the flash is fully opaque, the book is made invisible and the map is
				// activated and refreshed to the current room, so the swap is covered.
				gameObject.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1,0);
				theMap.gameObject.SetActive(true);
				theMap.UpdateCurrentRoom();
				myAction = InfoBook.ActionType.FlashDown;
			}
		}else if(myAction == InfoBook.ActionType.FlashDown){
			theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1, theFlash.GetComponent<Renderer>().sharedMaterial.color.a - (750 * gameData.GetCoreDelta() / 255));
			if(theFlash.GetComponent<Renderer>().sharedMaterial.color.a <= 0){
				// This is the end of opening: input can treat the book as open from here.
				myAction = InfoBook.ActionType.CurrentlyOpen;
				open = true;
				busy = false;
			}
		}else if(myAction == InfoBook.ActionType.FlashUp2){
			theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1, theFlash.GetComponent<Renderer>().sharedMaterial.color.a + (750 * gameData.GetCoreDelta() / 255));
			if(theFlash.GetComponent<Renderer>().sharedMaterial.color.a >= 1){
				// The book becomes visible again under full flash; the map was already hidden in
				// Close.
				gameObject.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1,1);
				myAction = InfoBook.ActionType.FlashDown2;
			}
		}else if(myAction == InfoBook.ActionType.FlashDown2){
			theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1,1,1, theFlash.GetComponent<Renderer>().sharedMaterial.color.a - (750 * gameData.GetCoreDelta() / 255));
			if(theFlash.GetComponent<Renderer>().sharedMaterial.color.a <= 0){
				myAction = InfoBook.ActionType.MoveBookDown;
			}
		}else if(myAction == InfoBook.ActionType.MoveBookDown){
			// Returns at the same speed of 10 × core delta per frame.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, startingPos, 10 * gameData.GetCoreDelta());
			if(gameObject.transform.position == startingPos){
				myAction = InfoBook.ActionType.None;
				open = false;
				busy = false;
				// Only this final step unpauses the game and restores the pause button; the pause
				// itself is done by other code.
				gameData.PauseGame(false);
				gameData.theInterface.pauseButton.SetActive(true);
			}
		}
	}
	
}
