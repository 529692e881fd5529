/*
 * A persistent controller that survives scene loads. Once the main scene is active, Update builds
 * the shared objects from prefabs: interface camera, file and save IO, game control, interface,
 * death sequence, pause menu and text factory. CheckTouch routes each finger by raycasting from
 * the interface camera and then the main camera, and sends touch messages to the collider it hits.
 * Game starts, challenge mode and boss-win respawns go through NewPlayer, which rebuilds the
 * player and instantiates the room from a prefab cache keyed by resource name. Pause state, the
 * single popup, text speed and play time are kept here and exposed through GetDelta, CanMove and
 * IsGamePaused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_Data : MonoBehaviour 
{	
	//Developer check. These pull up Development menu! Toggle them to false.
	public bool debugMode_AllSpells = false;
	public bool debugMode_FinishGame = false;
	public bool debugMode_Add20Runes = false;
	/// <summary>
	/// Stays null until SplashScreenGone creates it and calls Setup.
	/// </summary>
	private KongregateAPI Kongregate;
	/// <summary>
	/// Activated by LoadFirstScene before any Google Play sign-in is attempted.
	/// </summary>
	public GameObject googlePlay;
	/// <summary>
	/// Set true by StartChallengeMode and false by StartGame. While it is true, ShrinkButton
	/// applies the touch state even without the Shrink spell.
	/// </summary>
	public bool inChallengeMode;
	
	/// <summary>
	/// Awake writes this and buildFor into PlayerPrefs on every launch.
	/// </summary>
	public string versionStr = "Version: 1.0";
	public string buildFor = "Google Play Android Store";
	public Camera InterfaceCameraPrefab;
	/// <summary>
	/// Instanced in LoadFirstScene. CheckTouch raycasts through it before the main camera, so
	/// interface buttons claim a touch before world objects do.
	/// </summary>
	[HideInInspector] public Camera InterfaceCamera;
	/// <summary>
	/// Chosen in Awake from the running platform, with the editor checked first.
	/// </summary>
	public string deviceType;
	/// <summary>
	/// Sent as a query value by CheckHosting, then replaced with the host name the server echoes
	/// back.
	/// </summary>
	public string hostingSite;
	
	public Controls thePlayerPrefab;
	/// <summary>
	/// Destroyed and instantiated afresh on every NewPlayer call, and destroyed again by
	/// FinishedGame and CloseGame.
	/// </summary>
	[HideInInspector] public Controls thePlayer;
	public TextFactory textFactoryPrefab;
	[HideInInspector] public TextFactory textFactory;
	public File_IO fileIOPrefab;
	[HideInInspector] public File_IO fileIO;
	
	public TheInterface theInterfacePrefab;
	[HideInInspector] public TheInterface theInterface;
	
	public SaveIO saveIOPrefab;
	[HideInInspector] public SaveIO saveIO;
	
	public PlayerDeath playerDeathPrefab;
	[HideInInspector] public PlayerDeath playerDeath;
	
	/// <summary>
	/// StartGame and StartChallengeMode clear this. While it is true, Update stops adding to the
	/// save file's play time.
	/// </summary>
	[HideInInspector] public bool stopCounting = false; //Whether player is currently undergoing some sort of death sequence.
	/// <summary>
	/// Changed only through PauseGame. While it is true, GetDelta returns 0, CanMove returns false
	/// and the play-time clock stops.
	/// </summary>
	private bool paused = false;
	/// <summary>
	/// Set by FreezePlayer. It blocks CanMove but, unlike paused, leaves GetDelta running.
	/// </summary>
	private bool playerFrozen = false;
	/// <summary>
	/// While set, Update raises the pause menu alpha toward 1. If both flags are set, this one is
	/// checked first.
	/// </summary>
	private bool showPauseMenu = false;
	/// <summary>
	/// While set, Update lowers the pause menu alpha toward 0, then unpauses the game once the fade
	/// ends.
	/// </summary>
	private bool hidePauseMenu = false;
	/// <summary>
	/// Scales both GetDelta and GetCoreDelta, and so also sets how fast the pause menu fades.
	/// </summary>
	public float gameSpeed = 1.0f;
	private int baseTextspeed = 1; //Multiplies actual text speed. 1 is recommended. Higher numbers skip text.
	/// <summary>
	/// Set to baseTextspeed by NormalTextspeed, which every NewPlayer call runs, and to five times
	/// it by DoubleTextSpeed.
	/// </summary>
	public float textSpeed = 1.0f; //Speed the text shows.
	/// <summary>
	/// Only one popup exists at a time. CreatePopup defers any new text while this is true.
	/// </summary>
	[HideInInspector] public bool popupOnScreen = false; //Whether sign is displaying text.
	
	//Pause screen stuff 
	public GameObject pauseMenuPrefab;
	[HideInInspector] public GameObject pauseMenu;
	
	//Load stuff
	public Game_Control gameControlPrefab;
	[HideInInspector] public Game_Control gameControl;
	
	/// <summary>
	/// FinishedGame and CloseGame both clear this around their final save.
	/// </summary>
	[HideInInspector] public bool dontSave = false;
	/// <summary>
	/// Index into saveIO.mySaveFiles used by every SaveFile() call. SetSaveGame stores it without
	/// any range check.
	/// </summary>
	[HideInInspector] public int usingSaveFile = 0;
	/// <summary>
	/// Starts true and only CheckHosting changes it.
	/// </summary>
	private bool validURL = true;
	
	public Pickup_Popup popupPrefab;
	[HideInInspector] public Pickup_Popup currentPopup;
	
	//Rooms
	private Dictionary<string, Room_Info> myRoomCollection = new Dictionary<string, Room_Info>();
	public List<Room_Info> myRooms; //Prefab collection of all possible rooms.
	/// <summary>
	/// Next room number LoadARoom handles. It starts at 1, and loading is marked finished when it
	/// reaches 43.
	/// </summary>
	private int loadingRoomNumber = 1;
	private bool finishedLoadingRooms = false;
	
	/// <summary>
	/// -1 for LEFT, 1 for any other direction, and 0 on release. FreezePlayer reads it to decide
	/// whether to resume the walk animation.
	/// </summary>
	public int moveDir = 0; //Which way the player is moving.
	
	//Whether to detect crackers from a weird site. If true, will not allow players to play who gets in through glitch.
	public bool DetectOutsideBounds = true;
	
	public bool shrunk;
	/// <summary>
	/// Captured in SplashScreenGone and written back to Camera.main by CloseGame.
	/// </summary>
	private float camera_Size; //For Camera.main (much different for Ipad)
	public bool googlePlayLoadedFully = false;
	
	/// <summary>
	/// Plain stored value; only its two accessors read or write it.
	/// </summary>
	private string keyboardType = "QWERTY";
	public void SetKeyboardType(string keyboard)
	{
		keyboardType = keyboard;
	}
	
	public string GetKeyboardType()
	{
		return keyboardType;
	}
	
	/// <summary>
	/// Forces a full-screen 1024×768 mode, the same 4:3 ratio that CloseGame restores as the camera
	/// aspect.
	/// </summary>
	public void SetResolution()
	{		
		Screen.SetResolution(1024, 768, true);
	}
	
	/// <summary>
	/// A release clears shrunk before the CanMove check, so letting go while paused or frozen still
	/// unshrinks. A press while the player cannot move is ignored.
	/// </summary>
	public void ShrinkButton( bool touched )
	{
		if(!touched)
		{
			shrunk = false;
		}
		
		if(!CanMove())
		{
			return;
		}
		
		if(inChallengeMode)
		{
			shrunk = touched;
		}
		
		// With the Shrink spell, a press sets shrunk. A release writes false only when the player
		// has no forced SHRINK effect.
		if (SaveFile().HasSpell("Shrink") && 
		(thePlayer.forcedEffect != ROOMEFFECT.SHRINK || touched))
		{
			//When released allow shrink to release if forced too.
			
			shrunk = touched;
		}
	}
	
	/// <summary>
	/// Updates moveDir first, then forwards the same press to the player, so thePlayer must exist
	/// when an arrow is used.
	/// </summary>
	public void MoveButton( bool touched, DIRECTION dir)
	{
		if(!touched)//Buttons up
		{
			moveDir = 0;
		}
		else//Buttons touched
		{
			if(dir == DIRECTION.LEFT)
			{
				moveDir = -1;
			}
			else
			{
				moveDir = 1;
			}
		}
		
		thePlayer.MoveButton( touched, dir);
	}
	
	/// <summary>
	/// Static, so it keeps its value across StartGame calls. It picks which numbered WelcomeBack
	/// text is shown.
	/// </summary>
	private static int rand;
	/// <summary>
	/// Records the build and version in PlayerPrefs, keeps this object alive across scene loads and
	/// sets deviceType by platform.
	/// </summary>
	private void Awake()
	{	
		PlayerPrefs.SetString("BuildFor", buildFor);
		PlayerPrefs.SetString("VersionNum", versionStr);
		PlayerPrefs.Save();
		
		DontDestroyOnLoad(this.gameObject);

		// The integer Range excludes its upper bound, giving 1, 2 or 3. If Awake picks 2,
		// successive StartGame calls show WelcomeBack3, WelcomeBack4, then WelcomeBack1 once 5
		// wraps to 1.
		rand = Random.Range(1, 4);
		if(Application.isEditor)
		{
			deviceType = "Tester";
		}
		else if( Application.platform == RuntimePlatform.Android )
		{
			deviceType = "Android";
		}
		else if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			deviceType = "iPhone/iPad";
		}
		else if( Application.platform == RuntimePlatform.WP8Player )
		{
			deviceType = "Windows8Device";
		}
		else if( Application.platform == RuntimePlatform.OSXWebPlayer ||
				 Application.platform == RuntimePlatform.WebGLPlayer ||
				 Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			deviceType = "Web";
		}
		else
		{
			deviceType = "NA";
		}
	}
	
	/// <summary>
	/// Tracks each finger from Began to Ended or Canceled through touchDic, which keeps the
	/// collider it first hit and the camera that hit it. Later phases raycast from that same
	/// camera, so a finger that started on an interface button keeps being tested against the
	/// interface view.
	/// </summary>
	private void CheckTouch()
	{
		for(int i = 0; i < Input.touches.Length; i++)
		{
			Touch touch = Input.touches[i];
		
			if(touch.phase == TouchPhase.Began)
			{
				RaycastHit hit; 
				
				//Remove anything existing with this finger id. Overwrite.
				if(touchDic.ContainsKey(touch.fingerId))
				{
					touchDic.Remove (touch.fingerId);	
				}
				
				// The interface camera is tried first. The main camera is only used when nothing
				// is hit here.
				Ray ray = InterfaceCamera.ScreenPointToRay(touch.position);
				if (Physics.Raycast(ray, out hit)) 
				{
					// A collider already held by another finger is not claimed again, so the
					// second finger gets no entry and sends no messages. This check scans every
					// entry.
					if (!touchDic.ContainsValue(new KeyValuePair<Collider, Camera>(hit.collider, InterfaceCamera)))
					{
						touchDic.Add(touch.fingerId, new KeyValuePair<Collider, Camera>(hit.collider, InterfaceCamera));
						hit.collider.gameObject.SendMessage("OnTouchDown");
					}
				}
				else
				{
					ray = Camera.main.ScreenPointToRay(touch.position);
					//If not, check main cam.
					if (Physics.Raycast(ray, out hit)) 
					{
						if (!touchDic.ContainsValue(new KeyValuePair<Collider, Camera>(hit.collider, Camera.main)))
						{
							touchDic.Add(touch.fingerId, new KeyValuePair<Collider, Camera>(hit.collider, Camera.main));
							hit.collider.gameObject.SendMessage("OnTouchDown");
						}
					}
				}
				
			}
			else if(touch.phase == TouchPhase.Moved)
			{				
				// Fingers that hit nothing at Began have no entry, so their moves are ignored.
				if (touchDic.ContainsKey(touch.fingerId))
				{		
					// A button removed under the finger is dropped, as when the touch ends.
					if(touchDic[touch.fingerId].Key == null)
					{
						touchDic.Remove(touch.fingerId);
						continue;
					}
					
					RaycastHit hit; 
					//Fires only on the other arrow.
					Ray ray = touchDic[touch.fingerId].Value.ScreenPointToRay( touch.position );
					if (Physics.Raycast(ray, out hit))
					{
						//Different object means finger is dragging
						//between these 2.
						if( hit.collider != touchDic[touch.fingerId].Key )
						{
							//End the touch (Button will see it).
							touchDic[touch.fingerId].Key.gameObject.SendMessage("OnTouchMove_Out");
							
							//Build a new one here.
							if((touchDic[touch.fingerId].Key.gameObject.name == "LeftArrow" &&
							    hit.collider.gameObject.name == "RightArrow") ||
							   (touchDic[touch.fingerId].Key.gameObject.name == "RightArrow" &&
							    hit.collider.gameObject.name == "LeftArrow"))
							{
								touchDic.Remove(touch.fingerId);
								// The new entry always uses InterfaceCamera, the camera both
								// arrows are hit through.
								touchDic.Add(touch.fingerId, new KeyValuePair<Collider, Camera>(hit.collider, InterfaceCamera));
								touchDic[touch.fingerId].Key.gameObject.SendMessage("OnTouchMove_In");
							}
						}
						else//Else, normal movement. Over something
						{
							touchDic[touch.fingerId].Key.gameObject.SendMessage("OnTouchMove_In");
						}
					}
					else//Something has been touched. Nothing plus nothing is exiting.
					{
						touchDic[touch.fingerId].Key.gameObject.SendMessage("OnTouchMove_Out");
					}
				}
			}
			else if(touch.phase == TouchPhase.Ended)
			{	
				if (touchDic.ContainsKey(touch.fingerId))
				{
					if(touchDic[touch.fingerId].Key == null)//Compiler doesn't pickup destroyed, this needs to be manual.
					{
						touchDic.Remove(touch.fingerId);
						continue;
					}
					
					// OnTouchUp fires only when the finger lifts over the same collider it holds.
					// The entry is removed either way.
					Ray ray = touchDic[touch.fingerId].Value.ScreenPointToRay( touch.position );
					RaycastHit hit; 
					if (Physics.Raycast(ray, out hit))
					{
						//End touch only if ended on the object.
						if(hit.collider == touchDic[touch.fingerId].Key)
						hit.collider.gameObject.SendMessage("OnTouchUp");
					}
					touchDic.Remove (touch.fingerId);		
				}
			}
			else if(touch.phase == TouchPhase.Canceled)
			{
				// A canceled touch drops its entry without sending any message to the button.
				if (touchDic.ContainsKey(touch.fingerId))
				{
					touchDic.Remove (touch.fingerId);		
				}
			}
		}
	}
	
	/// <summary>
	/// Maps a finger id to the collider it holds and the camera used to hit it. Entries are removed
	/// on Ended or Canceled, when the collider is found destroyed, or when Began reuses the finger
	/// id.
	/// </summary>
	private Dictionary<int, KeyValuePair<Collider, Camera>> touchDic = new Dictionary<int, KeyValuePair<Collider, Camera>>();
	
	public int GetTotalRooms()
	{
		return 55;//Number of criteria checks for loading rooms.
	}
	
	/// <summary>
	/// Resets the room cache to empty once the object starts.
	/// </summary>
	private void Start()
	{
		myRoomCollection = new Dictionary<string, Room_Info>();
		myRoomCollection.Clear();
	}
	
	/// <summary>
	/// Coroutine that asks a remote location-check script about hostingSite. validURL becomes true
	/// if the reply contains "GameValid" or the reply is blank. For example, the reply
	/// "siteX-GameValid" gives validURL true and hostingSite "siteX". The final host is then
	/// recorded as a data event.
	/// </summary>
	private IEnumerator CheckHosting()
	{
		WWW www = new WWW("http://www.game-host.example/locationCheck.php?FromHost="+hostingSite);
		yield return www;

		//"-GameValid" tells us the URL was found in my list of URL's. Anything else it can't find.
		//Also, games that aren't allowed to run add the -GameInvalid thing.
		validURL = www.text.Contains("GameValid");
		
		//The script echos back whatever host is currently being called.
		if(www.text.Trim() != string.Empty)
		{
			//Takes the -GameValid off the URL for tracking data.
			string newS = www.text.Replace("-GameValid", string.Empty);
			
			hostingSite = newS;

		}
		else
		{
			//no response code means its not hosted on a bad site.
			validURL = true;
		}
		
		DataRecord("Hosted_From_"+hostingSite);
	}
	
	public bool isValidURL()
	{
		return validURL;
	}
	
	/// <summary>
	/// Saves the main camera's orthographic size for CloseGame to restore, then creates and sets up
	/// the Kongregate API.
	/// </summary>
	public void SplashScreenGone()
	{
		camera_Size = Camera.main.orthographicSize;
		
		Kongregate = KongregateAPI.Create();
    	Kongregate.Setup();
	}

	/// <summary>
	/// Uses the same interface setup as StartGame, but skips the info book check and the session
	/// death reset. It always enters the plant boss room at its challenge door.
	/// </summary>
	public void StartChallengeMode()
	{
		gameControl.theMenu.gameObject.SetActive(false);
		theInterface.gameObject.SetActive(true);
		popupOnScreen = false;
		pauseMenu.SetActive(false);
		playerDeath.TurnOn();
		stopCounting = false;
		textFactory.TurnOn();
		
		inChallengeMode = true;
		NewPlayer("ROOM_A14_PLANTBOSS", "ChallengeEntrance");
		
		// The room's scripts reset the fight in their Start, so the challenge starts a frame later.
		StartCoroutine(StartPlantChallenge());
	}
	
	/// <summary>
	/// The one-frame yield lets the room run its Start first. thePlayer.currentDoor must carry a
	/// ChallengeModeStart_Plant component, or GetComponent returns null here.
	/// </summary>
	private IEnumerator StartPlantChallenge()
	{
		yield return null;
		thePlayer.currentDoor.GetComponent<ChallengeModeStart_Plant>().StartChallenge();
	}
	#region Save File
	public SaveIO.SaveFileAlpha SaveFileAlpha()
	{
		return saveIO.saveFileAlpha;
	}
	
	/// <summary>
	/// Reads the slot chosen by SetSaveGame. Other objects use this for spells, runes, play time
	/// and saving.
	/// </summary>
	public SaveIO.SaveFile SaveFile()
	{
		return saveIO.mySaveFiles[usingSaveFile];
	}
	
	public SaveIO.SaveFile SaveFile(int forcedFile)
	{
		return saveIO.mySaveFiles[forcedFile];
	}
	
	public void SetSaveGame(int saveGame)
	{
		usingSaveFile = saveGame;
	}
	
	public int GetSaveFileNumber()
	{
		return usingSaveFile;
	}
	#endregion
	public bool PlayerIsDying()
	{
		return playerDeath.IsOn();
	}
	
	/// <summary>
	/// Hides the menu, shows the interface, clears popup and pause menu state, then places the
	/// player at the room and door stored in the current save file.
	/// </summary>
	public void StartGame()
	{
		inChallengeMode = false;
		gameControl.theMenu.gameObject.SetActive(false);
		theInterface.gameObject.SetActive(true);

		theInterface.infoBook.CheckBook();
		popupOnScreen = false;
		pauseMenu.SetActive(false);
		playerDeath.TurnOn();
		saveIO.ResetDeathsThisSession();
		
		stopCounting = false;
		
		string currentRoomData = SaveFile().currentRoom;
		string currentDoorData = SaveFile().currentDoor;
				
		textFactory.TurnOn();
		NewPlayer(currentRoomData, currentDoorData);
		
		//Display a welcomeback off an int. No repeats. Reset on 5 or 0.
		rand = rand + 1;
		if(rand == 5 || rand < 1)
		{
			rand = 1;	
		}
		// Rooms whose name contains INTRO get no welcome-back text.
		if(!SaveFile().currentRoom.Contains("INTRO"))
		{
			textFactory.DisplayText( "WelcomeBack" + rand );
		}
	}
	
	/// <summary>
	/// Polls once a second until the current popup is gone. CreatePopup may then wait again if
	/// another popup has taken the slot in the meantime.
	/// </summary>
	private IEnumerator WaitForPopupToGo(string theText)
	{
		while(popupOnScreen)
		{
			yield return new WaitForSeconds(1);
		}
		CreatePopup( theText );
	}
	
	/// <summary>
	/// Shows one popup at a time and pauses the game while it is up. A call made while a popup is
	/// showing waits in a coroutine instead of stacking a second one.
	/// </summary>
	public void CreatePopup( string theText )
	{
		if(popupOnScreen)
		{
			StartCoroutine(WaitForPopupToGo(theText));
			return;
		}
		else
		{
			currentPopup = Instantiate(popupPrefab, popupPrefab.transform.position, popupPrefab.transform.rotation);
		}
		currentPopup.Popup( theText );
		
		// With no player yet, the popup hangs under the menu; otherwise it goes under the current
		// room, which NewPlayer later moves it out of and back into.
		if(thePlayer == null)
		{
			currentPopup.transform.parent = gameControl.theMenu.transform;
		}
		else
		{
			currentPopup.transform.parent = thePlayer.currentRoom.transform;
		}
		// Placed 1.5 units above the interface centre at a fixed depth of -3.
		currentPopup.transform.position = new Vector3( theInterface.transform.position.x, theInterface.transform.position.y + 1.5f, -3 );
		
		popupOnScreen = true;//there can only be ONE!
		PauseGame( true );
	}
	
	/// <summary>
	/// Shows waitText through the text factory first, then the popup, which may itself be deferred.
	/// </summary>
	public void CreatePopup( string theText, string waitText )
	{
		textFactory.DisplayText( waitText );
		CreatePopup( theText );
	}
	
	/// <summary>
	/// Posts a single-count Countly event under the given name. Nothing is sent when running in the
	/// editor.
	/// </summary>
	public void DataRecord( string name )
	{
		if(Application.isEditor)
		{
			return;	
		}
			
		CountlyEvent ce = new CountlyEvent();
  		ce.Key = name; 
  		ce.Count = 1;
		Countly.Instance.PostEvent(ce);
	}
	
	/// <summary>
	/// Acts as a toggle. An open menu is closed; otherwise the menu is activated and its shared
	/// material alpha is set to 0 so Update can fade it in. Any current popup is destroyed first.
	/// </summary>
	public void OpenPauseMenu()
	{
		if( currentPopup != null )
		{
			Destroy( currentPopup.gameObject );
		}
		
		if(pauseMenu.activeSelf)
		{
			ClosePauseMenu();
		}
		else if(!showPauseMenu)
		{
			pauseMenu.SetActive(true);
			// This is the shared material, so the alpha change affects every renderer using it.
			pauseMenu.GetComponent<Renderer>().sharedMaterial.color = new Color( 1, 1, 1, 0);
			// A fade-out still running from the last close gives way to this fade-in.
			hidePauseMenu = false;
			showPauseMenu = true;
		}
	}
	
	/// <summary>
	/// Hides the menu object at once. Update keeps fading the shared material alpha down and calls
	/// PauseGame(false) only when it reaches 0.
	/// </summary>
	public void ClosePauseMenu()
	{	
		popupOnScreen = false;
		
		showPauseMenu = false;
		hidePauseMenu = true;
		pauseMenu.SetActive(false);
	}
	
	/// <summary>
	/// Reads the current door's Room_To_Room target. If its primary room name is empty, the
	/// alternative room and door are used instead.
	/// </summary>
	public void Respawn_FromBossWin()
	{
		string currentRoomData;
		string currentDoorData;
				
		if(thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocation_Room == string.Empty)
		{
			currentRoomData = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocationAlternative_Room;
			currentDoorData = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocationAlternative_Door;
		}
		else
		{
			currentRoomData = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocation_Room;
			currentDoorData = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocation_Door;
		}
		
			
		NewPlayer(currentRoomData, currentDoorData);
	}
	
	/// <summary>
	/// Closes a showing popup through its button handler, pauses the game and hands the actual
	/// respawn to playerDeath with the current room and door.
	/// </summary>
	public void Respawn()
	{
		if(popupOnScreen)
		{
			currentPopup.ButtonTouched(true);
		}
		
		PauseGame( true );
		
		playerDeath.TurnOn();
		
		playerDeath.Respawn( thePlayer.currentRoom, thePlayer.currentDoor ); 
	}
	
	//EnterRoom is the subject. Call a door in a room or a spawn point.
	public void NewPlayer(string theRoom, string theDoor)
	{
		theRoom = theRoom.Replace("(Clone)", string.Empty);
		
		// The AfterCinematic text plays only while ROOM_A2 is missing from the save file's visited
		// rooms.
		if( theRoom == "ROOM_A2" && SaveFile().roomsVisited.Contains("ROOM_A2") == false )
		{//Play the cinematic at the starting room.
			textFactory.DisplayText("AfterCinematic");
		}
		
		theInterface.HideFlash();
		NormalTextspeed();
		
		float dashTime = 0;
		bool invinci = false;
		
		//if player already exists, destroy for resetting
		if(thePlayer)
		{
			// Invincibility and the dash timer are carried over from the old player to the new
			// one.
			invinci = thePlayer._TESTING_INVINCIBLE;
			dashTime = thePlayer.dashTimer;
			if(currentPopup != null)
			{
				// Reparenting the popup to this object lets it survive DestroyCurrentRoom. It is
				// moved under the new room below.
				currentPopup.transform.parent = transform;
			}
			thePlayer.DestroyCurrentRoom();
			Destroy(thePlayer.gameObject);
		}

		thePlayer = Instantiate(thePlayerPrefab, 
											thePlayerPrefab.transform.position,
											thePlayerPrefab.transform.rotation);
		thePlayer.ActivatePlayer();
		thePlayer._TESTING_INVINCIBLE = invinci;
		
		// Rooms not yet cached are loaded from Resources under the stripped name before being
		// instantiated.
		if(!myRoomCollection.ContainsKey(theRoom))
		{
			myRoomCollection.Add(theRoom,
								((Resources.Load(theRoom)) as GameObject).GetComponent<Room_Info>());
		}
		
		thePlayer.SetNewRoom(Instantiate<Room_Info>(myRoomCollection[theRoom]), theDoor);
		thePlayer.dashTimer = dashTime;
		
		if(currentPopup != null)
		{
			currentPopup.transform.parent = thePlayer.currentRoom.transform;
		}
	}
	
	/// <summary>
	/// Unlike GetDelta, this ignores the paused flag, so the pause menu fade keeps running while
	/// the game is paused.
	/// </summary>
	public float GetCoreDelta()
	{
		return Time.deltaTime * gameSpeed;
	}
	
	/// <summary>
	/// With baseTextspeed 1, this sets textSpeed to 5.
	/// </summary>
	public void DoubleTextSpeed()
	{
		textSpeed = baseTextspeed * 5;
	}
	
	public void NormalTextspeed()
	{
		textSpeed = baseTextspeed;
	}
	
	public float GetTextSpeed()
	{
		return textSpeed;
	}
	
	//Take this deltaTime whenever its called.
	public float GetDelta()
	{
		if(IsGamePaused())
		{
			return 0;	
		}
		return Time.deltaTime * gameSpeed;
	}
	
	/// <summary>
	/// Also pauses or resumes the player sprite animation when a player exists.
	/// </summary>
	public void PauseGame( bool pause )
	{
		if( thePlayer != null && pause )
		{
			thePlayer.playerSprite.PauseAnim();
		}
		else if( thePlayer != null)
		{
			thePlayer.playerSprite.UnpauseAnim();
		}
		
		paused = pause;
	}
	
	public bool IsGamePaused()
	{
		return paused;
	}
	
	public bool CanMove()
	{
		if(playerFrozen)
		{
			return false;
		}
		if(paused)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Clears dropDown on every call. Freezing plays the idle animation; unfreezing plays the walk
	/// only if an arrow is still held. Requires thePlayer to exist.
	/// </summary>
	public void FreezePlayer(bool freeze)
	{
		thePlayer.dropDown = false;//Keep this here.
		
		if(freeze)
		{		
			thePlayer.playerSprite.PlayAnim("Left_Idle");
		}
		else if(!freeze && moveDir != 0)
		{
			thePlayer.playerSprite.PlayAnim("Left_Walk");
		}
		
		playerFrozen = freeze;
	}
		
	/// <summary>
	/// Marks the save as beaten and saves it, removes the room and player, unpauses and returns to
	/// the menu.
	/// </summary>
	public void FinishedGame()
	{
		Camera.main.rect = new Rect(0,0,1,1);

		if(currentPopup)
		{
			Destroy(currentPopup.gameObject);
		}
	
		popupOnScreen = false;
		
		SaveFile().BeatenGame();		
		dontSave = false;
		SaveFile().SaveData();
	
		thePlayer.DestroyCurrentRoom();
		Destroy(thePlayer.gameObject);//needs to be destroyed at the end or it blows up the game
		
		PauseGame(false);
		theInterface.pauseButton.SetActive(true);
		
		gameControl.OpenMenu();
		theInterface.gameObject.SetActive(false);
		
		textFactory.ClearText();
		
		// Turning the text factory off and on runs its disable and enable callbacks again after
		// the text is cleared.
		textFactory.gameObject.SetActive(false);
		textFactory.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Puts the main camera back to the full viewport, a 1.3333 (about 4:3) aspect and the size
	/// saved in SplashScreenGone. It then saves, reloads the save data, removes the room and player
	/// and returns to the menu.
	/// </summary>
	public void CloseGame()
	{
		Camera.main.rect = new Rect(0,0,1,1);
		Camera.main.aspect = 1.3333f;
		Camera.main.orthographicSize = camera_Size;

		if(currentPopup)
		{
			Destroy(currentPopup.gameObject);
		}
		popupOnScreen = false;
		
		SaveFile().SaveData();
		dontSave = false;
		
		showPauseMenu = false;
		hidePauseMenu = false;
		SaveFile().LoadSaveData();
		
		thePlayer.DestroyCurrentRoom();
		
		PauseGame(false);
		
		Destroy(thePlayer.gameObject);//needs to be destroyed at the end or it blows up the game
		
		theInterface.gameObject.SetActive(false);
		// Runs after both fade flags were cleared above, so hidePauseMenu is set again and
		// Update's fade-out ends with PauseGame(false).
		ClosePauseMenu();
		
		gameControl.OpenMenu();
		
		textFactory.ClearText();
		textFactory.TurnOff();
	}
	
	/// <summary>
	/// Called from Update while gameControl is null in mainScene. The first launch stores GPlay as
	/// 0 and signs in; later launches sign in only if GPlay holds 1.
	/// </summary>
	private void LoadFirstScene()
	{
		googlePlay.SetActive(true);
		if(!PlayerPrefs.HasKey("GPlay"))
		{
			PlayerPrefs.SetInt("GPlay", 0);
			Gplay.SignIn();
		}
		
		if(PlayerPrefs.GetInt("GPlay") == 1)
		{			
			Gplay.SignIn();	
		}
		
		PlayerPrefs.Save();
		
		InterfaceCamera = Instantiate(InterfaceCameraPrefab);
		
		fileIO = Instantiate(fileIOPrefab);
		
		saveIO = Instantiate(saveIOPrefab);		
		// Save data is loaded before game control and the interface are created.
		saveIO.LoadSaveData();
	
		if(gameControlPrefab != null)
		{
			gameControl = Instantiate(gameControlPrefab);	
		}
		
		if(theInterfacePrefab != null)
		{
			theInterface = Instantiate(theInterfacePrefab);
			theInterface.gameObject.SetActive(false);
			
			playerDeath = Instantiate(playerDeathPrefab);
		
			//always to the interface. Also needed for syncing.
			playerDeath.transform.position = new Vector3
			( 
			 theInterface.transform.position.x,
			 theInterface.transform.position.y,
			 theInterface.transform.position.z - 1 );
		
		
		
			pauseMenu = Instantiate(pauseMenuPrefab);
			pauseMenu.transform.position = new Vector3
			( 
			 theInterface.transform.position.x,
			 theInterface.transform.position.y,
			 theInterface.transform.position.z - 5 );
			pauseMenu.gameObject.SetActive(false);
		}
		
		if(textFactoryPrefab != null)
		{	
			textFactory = Instantiate(textFactoryPrefab);
			textFactory.LoadStoryData();
		}
	}
	
		
		/// <summary>
		/// Adds one room number's prefabs to the cache per call. Some numbers also add a hidden
		/// room, a "-2" variant, a second room or a finished boss room. Numbers 1 through 42 are
		/// tried before finishedLoadingRooms is set.
		/// </summary>
		private void LoadARoom()
	{
		if(finishedLoadingRooms)
		{		
			return;	
		}
		
		int currentRoomCount = myRoomCollection.Count;
		
		if(loadingRoomNumber == 1)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A1_INTRO"))
			{
				//Room 1 only (Keep below rooms starting with Room_A0.
				myRoomCollection.Add("ROOM_A1_INTRO",
										((Resources.Load("ROOM_A1_INTRO")) as GameObject).GetComponent<Room_Info>());
			}
			if(!myRoomCollection.ContainsKey("ROOM_A1"))
			{
				myRoomCollection.Add("ROOM_A1",
										((Resources.Load("ROOM_A1")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else if(loadingRoomNumber == 6 ||
				loadingRoomNumber == 20 ||
				loadingRoomNumber == 27 ||
				loadingRoomNumber == 32)
		{	
			if(!myRoomCollection.ContainsKey("ROOM_A"+loadingRoomNumber))
			{
				myRoomCollection.Add("ROOM_A"+loadingRoomNumber,
										((Resources.Load("ROOM_A"+loadingRoomNumber)) as GameObject).GetComponent<Room_Info>());	
			}
			if(!myRoomCollection.ContainsKey("ROOM_A"+loadingRoomNumber+"_HIDDENROOM"))
			{
				myRoomCollection.Add("ROOM_A"+loadingRoomNumber+"_HIDDENROOM",
										((Resources.Load("ROOM_A"+loadingRoomNumber+"_HIDDENROOM")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else if(loadingRoomNumber == 8 ||
				loadingRoomNumber == 19 ||
				loadingRoomNumber == 22)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A"+loadingRoomNumber))
			{
				myRoomCollection.Add("ROOM_A"+loadingRoomNumber,
										((Resources.Load("ROOM_A"+loadingRoomNumber)) as GameObject).GetComponent<Room_Info>());	
			}
			if(!myRoomCollection.ContainsKey("ROOM_A"+loadingRoomNumber+"-2"))
			{
				myRoomCollection.Add("ROOM_A"+loadingRoomNumber+"-2",
											((Resources.Load("ROOM_A"+loadingRoomNumber+"-2")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else if(loadingRoomNumber == 13)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A13"))
			{
				myRoomCollection.Add("ROOM_A13",
					((Resources.Load("ROOM_A13")) as GameObject).GetComponent<Room_Info>());	
			}
			if(!myRoomCollection.ContainsKey("ROOM_A13_5"))
			{
				myRoomCollection.Add("ROOM_A13_5",
										((Resources.Load("ROOM_A13_5")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else if(loadingRoomNumber == 14)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A14_PLANTBOSS"))
			{
				myRoomCollection.Add("ROOM_A14_PLANTBOSS",
										((Resources.Load("ROOM_A14_PLANTBOSS")) as GameObject).GetComponent<Room_Info>());	
			}
			if(!myRoomCollection.ContainsKey("ROOM_A14_PLANTBOSS_FINISHED"))
			{
				myRoomCollection.Add("ROOM_A14_PLANTBOSS_FINISHED",
									((Resources.Load("ROOM_A14_PLANTBOSS_FINISHED")) as GameObject).GetComponent<Room_Info>());	
			}
		}
		else if(loadingRoomNumber == 23)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A23_SLIMEBOSSFIGHT"))
			{
				myRoomCollection.Add("ROOM_A23_SLIMEBOSSFIGHT",
										((Resources.Load("ROOM_A23_SLIMEBOSSFIGHT")) as GameObject).GetComponent<Room_Info>());
			}
			if(!myRoomCollection.ContainsKey("ROOM_A23_SLIMEBOSSFIGHT_FINISHED"))
			{
				myRoomCollection.Add("ROOM_A23_SLIMEBOSSFIGHT_FINISHED",
										((Resources.Load("ROOM_A23_SLIMEBOSSFIGHT_FINISHED")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else if(loadingRoomNumber == 26)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A26_BOSSROOM_SPIDER"))
			{
				myRoomCollection.Add("ROOM_A26_BOSSROOM_SPIDER",
										((Resources.Load("ROOM_A26_BOSSROOM_SPIDER")) as GameObject).GetComponent<Room_Info>());
			}
			if(!myRoomCollection.ContainsKey("ROOM_A26_BOSSROOM_SPIDER_FINISHED"))
			{
				myRoomCollection.Add("ROOM_A26_BOSSROOM_SPIDER_FINISHED",
										((Resources.Load("ROOM_A26_BOSSROOM_SPIDER_FINISHED")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else if(loadingRoomNumber == 35)
		{
			if(!myRoomCollection.ContainsKey("ROOM_A35_JELLYBOSS"))
			{
				myRoomCollection.Add("ROOM_A35_JELLYBOSS",
										((Resources.Load("ROOM_A35_JELLYBOSS")) as GameObject).GetComponent<Room_Info>());
			}
			if(!myRoomCollection.ContainsKey("ROOM_A35_JELLYBOSS_FINISHED"))
			{
				myRoomCollection.Add("ROOM_A35_JELLYBOSS_FINISHED",
										((Resources.Load("ROOM_A35_JELLYBOSS_FINISHED")) as GameObject).GetComponent<Room_Info>());
			}
		}
		else//Standard rooms
		{
			if(!myRoomCollection.ContainsKey("ROOM_A"+loadingRoomNumber))
			{
				myRoomCollection.Add("ROOM_A"+loadingRoomNumber,
					((Resources.Load("ROOM_A"+loadingRoomNumber)) as GameObject).GetComponent<Room_Info>());
			}
		}
				
		loadingRoomNumber = loadingRoomNumber + 1;
		if(loadingRoomNumber == 43)
		{
			finishedLoadingRooms = true;
		}
		// If every name for this number was already cached, it goes straight on to the next
		// number. For example, with ROOM_A5 already loaded by NewPlayer, a call for 5 continues
		// with 6.
		if(currentRoomCount == myRoomCollection.Count)
		{//Some rooms are changing with completion. Nothing new was loaded, so load the next one.
			LoadARoom();
		}
	}
	
	
	/// <summary>
	/// Holds the achievement letters collected so far toward the string CHEAT.
	/// </summary>
	private string devCode = string.Empty;
	private void AddToDevCodeIf( string needed )
	{
		if( needed == "WIPE" )
		{
			devCode = string.Empty;
			return;
		}
		devCode = devCode + needed;
		// The code letters come from achievements in order (C, H, E, A, T). Any other achievement
		// wipes the buffer, a letter out of order starts it again from that letter, and each full
		// match toggles all spells, returns to the main menu and starts the buffer afresh.
		if(!"CHEAT".StartsWith(devCode))
		{
			devCode = needed;
		}
		if(devCode == "CHEAT")
		{
			devCode = string.Empty;
			debugMode_AllSpells = !debugMode_AllSpells;
			// Requires an active object named "Menu(Clone)" carrying a Menu component.
			GameObject.Find("Menu(Clone)").GetComponent<Menu>().Change( GAMESTATE.MENU_MAIN );
		}
	}
	
	public string achievementDevText = string.Empty;
	/// <summary>
	/// Turns each achievement into one letter of the developer code. Any achievement not listed
	/// clears the buffer.
	/// </summary>
	public void CheckDeveloperCode( AchID theID )
	{
		switch(theID)
		{
			case AchID.Achievement_SlimeBoss:
				AddToDevCodeIf( "C" );
			break;
			case AchID.Achievement_PlantBoss:
				AddToDevCodeIf( "H" );
			break;
			case AchID.Achievement_NoDeaths:
				AddToDevCodeIf( "E" );
			break;
			case AchID.Achievement_FinishGame:
				AddToDevCodeIf( "A" );
			break;
			case AchID.Achievement_SpiderBoss:
				AddToDevCodeIf( "T" );
			break;
			default:
				AddToDevCodeIf( "WIPE" );
			break;
		}
	}
	
	public void CheckKongregateAchievements()
	{
	}
	
	/// <summary>
	/// Each frame handles, in order: the debug runes, screen orientation, first-scene setup, touch
	/// routing, the pause menu fade and the play-time clock.
	/// </summary>
	private void Update()
	{
		//for debug mode, enables 20 runes for testing.
		if(debugMode_Add20Runes)
		{
			// The loop runs from 0 to 20 inclusive, adding Test0 through Test20. The flag is then
			// cleared, so this runs once per toggle.
			for(int i = 0; i <= 20; i++)
			{
				SaveFile().AddRune("Test"+i);	
			}
			debugMode_Add20Runes = false;
		}
		
		
		// Only the two landscape device orientations change the screen; any other device
		// orientation leaves it as it is.
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			if(Screen.orientation != ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			if(Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
		}
		
		if(gameControl == null &&
			 Application.loadedLevelName == "mainScene")
		{
			LoadFirstScene();
		}
		
		CheckTouch();
		
		//Pause screen always on after effect. Needs to lay on top of things.
		if( showPauseMenu )
		{
			if(pauseMenu.GetComponent<Renderer>().sharedMaterial.color.a < 1)
			{
				Color newCol = pauseMenu.GetComponent<Renderer>().sharedMaterial.color;
				// 255/255 cancels out, so alpha changes by GetCoreDelta per frame. At gameSpeed 1
				// and 60 fps that is about 0.0167 a frame, a full fade in about one second.
				newCol.a += 255 * GetCoreDelta() / 255;
				pauseMenu.GetComponent<Renderer>().sharedMaterial.color = newCol;
			}
			else
			{
				showPauseMenu = false;
			}
		}
		else if( hidePauseMenu )
		{
			if(pauseMenu.GetComponent<Renderer>().sharedMaterial.color.a > 0)
			{
				Color newCol = pauseMenu.GetComponent<Renderer>().sharedMaterial.color;
				newCol.a -= 255 * GetCoreDelta() / 255;
				pauseMenu.GetComponent<Renderer>().sharedMaterial.color = newCol;
			}
			else
			{
				// The game stays paused until the fade-out has fully finished.
				PauseGame(false);
				
				hidePauseMenu = false;
			}
		}
		
		
		if(thePlayer != null && !stopCounting && !paused)
		{
			// Time stops being added once timePlayed reaches 39699. The last frame below it can
			// still push it slightly past.
			if(SaveFile().timePlayed < 39699)
			{
				SaveFile().timePlayed = SaveFile().timePlayed + Time.deltaTime;
			}
			
			// Refreshes the interface text alongside the clock; theInterface must already exist
			// here.
			if(saveIO)
			{
				theInterface.interfaceText.UpdateText();
			}
		}
	}
}
