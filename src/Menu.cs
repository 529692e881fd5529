/*
 * Runs the main menu as panels placed in one scene and moves the main camera between them. Change
 * picks a target position for a GAMESTATE, and Update glides the camera there while the interface
 * camera follows. If the camera arrives while the state is a scroll-to state, Update restores the
 * interface camera and starts a normal or challenge game. UpdateData writes the three save-slot
 * summaries and picks the play-menu texture. IsMoving lets buttons ignore input during a scroll.
 */
using UnityEngine;

public class Menu : MonoBehaviour{

    private GAMESTATE currentMenu;
    private Game_Data gameData;
    public TextMesh versionText;

    public Game_Control gameControl;

    public GameObject mainMenu;
    public GameObject playMenu;
    public GameObject playMenuConfirm;
    public GameObject optionsMenu;
    public GameObject achievementsMenu;
	public GameObject challengeMode;
    public GameObject deleteGameConfirm;
    public GameObject creditMenu;

    private Vector3 currentPos;
	
    //在play選單中有三個存檔列
    public TextMesh loadGameText1;
    public TextMesh loadGameText2;
    public TextMesh loadGameText3;

    public float CameraSize = 6;

	public Texture playMenu_NoChallenge;
	public Texture playMenu_Challenge;

    public GameObject finishGame1;
    public GameObject finishGame2;
    public GameObject finishGame3;

    public TextMesh finishGame1PercentText;
    public TextMesh finishGame1InfoText;

    public TextMesh finishGame2PercentText;
    public TextMesh finishGame2InfoText;

    public TextMesh finishGame3PercentText;
    public TextMesh finishGame3InfoText;

    public GameObject gameCenterWarning;


    private GameObject interfaceCamera;
    private Vector3 originalInterfacePos;

    public GameObject secret;
    public GameObject stolenGame;
    void Awake(){
        // The interface camera is found by its instance name, and its starting position is stored.
        // During menus it tracks the main camera and is put back here when a game starts.
        interfaceCamera = GameObject.Find ("Interface_Camera(Clone)");
        originalInterfacePos = interfaceCamera.transform.position;

        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

        //版本號
        versionText.text = "Version: " + gameData.versionStr;
        versionText.text += "\n" + gameData.buildFor;
        
        // The camera starts exactly on the main menu, so no scroll happens at launch.
        Camera.main.transform.position = mainMenu.transform.position;
        currentPos = Camera.main.transform.position;
        interfaceCamera.transform.position = Camera.main.gameObject.transform.position;
        gameData.SplashScreenGone();
    }

	void OnEnable(){

	}

    void Start(){
        UpdateData();
    }

    void Update(){
        if(Camera.main.gameObject.transform.position != currentPos){
            float delta = 1.5f;
            
            // Speed is 7.5 × 1.5 = 11.25 units per unit of GetDelta. The interface camera is
            // copied onto the main camera every frame of the move.
            Camera.main.gameObject.transform.position = Vector3.MoveTowards(Camera.main.gameObject.transform.position, currentPos, 7.5f * delta * gameData.GetDelta());
            interfaceCamera.transform.position = Camera.main.gameObject.transform.position;
        }
		else if(currentMenu == GAMESTATE.SCROLL_TO_GAME){
			interfaceCamera.transform.position = originalInterfacePos;
			gameData.StartGame();
		}
		else if(currentMenu == GAMESTATE.SCROLL_TO_CHALLENGE){
			interfaceCamera.transform.position = originalInterfacePos;
			gameData.StartChallengeMode();
		}
    }

	/// <summary>
	/// Snaps the camera to this object and sets its zoom, then Change sets the target, so Update
	/// scrolls from here.
	/// </summary>
	public void Show(GAMESTATE menu){
		Camera.main.gameObject.transform.position = gameObject.transform.position;
		Camera.main.orthographicSize = CameraSize;
		Change(menu);
	}

    public void UpdateData(){
        stolenGame.SetActive(false);
		// The play-menu texture depends on challenge mode being unlocked in SaveFileAlpha, not in
		// the current slot.
		if(gameData.SaveFileAlpha().ChallengeModeUnlocked()){
			playMenu.GetComponent<Renderer>().sharedMaterial.mainTexture = playMenu_Challenge;
		}
		else{
			playMenu.GetComponent<Renderer>().sharedMaterial.mainTexture = playMenu_NoChallenge;
		}

        // A null text mesh skips the slot. Zero percent is checked first, so it takes precedence
        // over gameFinished.
        if(loadGameText1 != null){
            if(gameData.SaveFile(0).getPercentage() == 0){
                finishGame1.SetActive(false);
                loadGameText1.text = "\n\n\n   No Current\n   Saved Game";
            }
            else if(gameData.SaveFile(0).gameFinished){
                finishGame1.SetActive(true);
                
                finishGame1PercentText.text = gameData.SaveFile(0).getPercentage() + "%";

                finishGame1InfoText.text = "Time: " + gameData.SaveFile(0).getTimePlayed_str();
                finishGame1InfoText.text += "\nDeaths: " + gameData.SaveFile(0).getDeaths();

                loadGameText1.text = string.Empty;
            }
            else{
                finishGame1.SetActive(false);
                int percent = gameData.SaveFile(0).getPercentage();
                // Padding keeps the digits aligned: 7 gives "Progress:   7%" and 45 gives
                // "Progress:  45%".
                if(percent < 10){
                    loadGameText1.text = "Progress:   " + percent + "%";
                }
                else{
                    loadGameText1.text = "Progress:  " + percent + "%";
                }

                loadGameText1.text += "\n\n\nTime: " + gameData.SaveFile(0).getTimePlayed_str();

                int deaths = gameData.SaveFile(0).getDeaths();
                // Deaths are padded the same way: six spaces for one digit, five for two, four for
                // three or more.
                if(deaths < 10){
                    loadGameText1.text += "\n\n\nDeaths:      " + deaths;
                }
                else if(deaths < 100){
                    loadGameText1.text += "\n\n\nDeaths:     " + deaths;
                }
                else{
                    loadGameText1.text += "\n\n\nDeaths:    " + deaths;
                }
            }
        }
        // Same rules as the first slot, using save index 1.
        if(loadGameText2 != null){
            if(gameData.SaveFile(1).getPercentage() == 0){
                finishGame2.SetActive(false);
                loadGameText2.text = "\n\n\n   No Current\n   Saved Game";
            }
            else if(gameData.SaveFile(1).gameFinished){
                finishGame2.SetActive(true);
                
                finishGame2PercentText.text = gameData.SaveFile(1).getPercentage() + "%";
                
                finishGame2InfoText.text = "Time: " + gameData.SaveFile(1).getTimePlayed_str();
                finishGame2InfoText.text += "\nDeaths: " + gameData.SaveFile(1).getDeaths();
                
                loadGameText2.text = string.Empty;
            }
            else{
                finishGame2.SetActive(false);
                int percent = gameData.SaveFile(1).getPercentage();
                if(percent < 10){
                    loadGameText2.text = "Progress:   " + percent + "%";
                }
                else{
                    loadGameText2.text = "Progress:  " + percent + "%";
                }

                loadGameText2.text += "\n\n\nTime: " + gameData.SaveFile(1).getTimePlayed_str();

                int deaths = gameData.SaveFile(1).getDeaths();
                if(deaths < 10){
                    loadGameText2.text += "\n\n\nDeaths:      " + deaths;
                }
                else if(deaths < 100){
                    loadGameText2.text += "\n\n\nDeaths:     " + deaths;
                }
                else{
                    loadGameText2.text += "\n\n\nDeaths:    " + deaths;
                }
            }
        }
        // Same rules again, using save index 2.
        if(loadGameText3 != null){
            if(gameData.SaveFile(2).getPercentage() == 0){
                finishGame3.SetActive(false);
                loadGameText3.text = "\n\n\n   No Current\n   Saved Game";
            }
            else if(gameData.SaveFile(2).gameFinished){
                finishGame3.SetActive(true);
                
                finishGame3PercentText.text = gameData.SaveFile(2).getPercentage() + "%";
                
                finishGame3InfoText.text = "Time: " + gameData.SaveFile(2).getTimePlayed_str();
                finishGame3InfoText.text += "\nDeaths: " + gameData.SaveFile(2).getDeaths();
                
                loadGameText3.text = string.Empty;
            }
            else{
                finishGame3.SetActive(false);
                int percent = gameData.SaveFile(2).getPercentage();
                if(percent < 10){
                    loadGameText3.text = "Progress:   " + percent + "%";
                }
                else{
                    loadGameText3.text = "Progress:  " + percent + "%";
                }

                loadGameText3.text += "\n\n\nTime: " + gameData.SaveFile(2).getTimePlayed_str();

                int deaths = gameData.SaveFile(2).getDeaths();
                if(deaths < 10){
                    loadGameText3.text += "\n\n\nDeaths:      " + deaths;
                }
                else if(deaths < 100){
                    loadGameText3.text += "\n\n\nDeaths:     " + deaths;
                }
                else{
                    loadGameText3.text += "\n\n\nDeaths:    " + deaths;
                }
            }
        }
    }

    public bool IsMoving(){
        // True while the camera has not yet reached the position chosen by the last Change.
        return(Camera.main.gameObject.transform.position != currentPos);
    }

    public void Change(GAMESTATE menu){
        // The secret object's visibility follows the debug flag on every menu change.
        secret.SetActive(gameData.debugMode_AllSpells);
        
        // STOLENGAME only activates its panel. It is not in the chain below, so it falls to the
        // final else and the camera goes to the main menu.
        if(menu == GAMESTATE.STOLENGAME){
            stolenGame.SetActive(true);
        }
        if(menu == GAMESTATE.MENU_PLAY_CONFIRM){
            currentPos = playMenuConfirm.transform.position;
        }
        else if(menu == GAMESTATE.MENU_ERASE_CONFIRM){
            currentPos = deleteGameConfirm.transform.position;
        }
        else if(menu == GAMESTATE.MENU_PLAY){
            currentPos = playMenu.transform.position;
        }
		else if(menu == GAMESTATE.SCROLL_TO_GAME || menu == GAMESTATE.SCROLL_TO_CHALLENGE){
			// Scroll-to states aim one play-menu height above the current camera. For example, a
			// localScale.y of 12 moves the camera up 12 units.
			currentPos = Camera.main.gameObject.transform.position + new Vector3(0,playMenu.transform.localScale.y,0);
		}
        else if(menu == GAMESTATE.OPTIONS){
            currentPos = optionsMenu.transform.position;

            // currentMenu still holds the previous state here. Coming from erase confirm, the
            // achievements object is toggled off and on, which reruns its components' OnDisable
            // and OnEnable.
            if(currentMenu == GAMESTATE.MENU_ERASE_CONFIRM){
                achievementsMenu.SetActive(false);
                achievementsMenu.SetActive(true);
            }
        }
        else if(menu == GAMESTATE.ACHIEVEMENTS){
            // The achievements object is toggled on every visit, not only after an erase.
            achievementsMenu.SetActive(false);
            achievementsMenu.SetActive(true);
            currentPos = achievementsMenu.transform.position;
        }
		else if(menu == GAMESTATE.CHALLENGEMODE){
			currentPos = challengeMode.transform.position;
		}
        else if(menu == GAMESTATE.CREDITS){
            if(!creditMenu.activeSelf){
                creditMenu.SetActive(true);
            }
            currentPos = creditMenu.transform.position;
        }
        else{
            currentPos = mainMenu.transform.position;
        }

        // Stored last so the branches above can compare against the previous menu.
        currentMenu = menu;
    }

    public void NewGame(){
        // Resets the current save before scrolling. LoadGame skips the reset and starts from the
        // save as it is.
        gameData.SaveFile().NewGame();
        Change(GAMESTATE.SCROLL_TO_GAME);
    }

	public void NewChallengeGame(){
		Change(GAMESTATE.SCROLL_TO_CHALLENGE);
	}

    public void LoadGame(){
        Change(GAMESTATE.SCROLL_TO_GAME);
    }
}
