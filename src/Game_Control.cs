/*
 * Creates the menu from its prefab in Awake so it exists before Start opens the main menu;
 * OpenMenu later shows it again, hides the credits and places the camera below the main menu
 * panel.
 */
using UnityEngine;

public class Game_Control : MonoBehaviour {
    public Menu theMenuPrefab;
    [HideInInspector]
    public Menu theMenu;

	// Use this for initialization
	void Awake () {
        theMenu = Instantiate(theMenuPrefab);
    }

    void Start() {
        ChangeState(GAMESTATE.MENU_MAIN);
        theMenu.gameObject.SetActive(true);
    }
	
    public void ChangeState(GAMESTATE newState) {
        switch(newState) {
            case GAMESTATE.MENU_MAIN:
                // An already active menu switches in place; an inactive one is activated and
                // shown.
                if(theMenu.gameObject.activeSelf)
                    theMenu.Change(newState);
                else {
                    theMenu.gameObject.SetActive(true);
                    theMenu.Show(newState);
                }
                break;
            default:
                break;
        }
    }
    // Update is called once per frame
    void Update () {
        
    }

    public void OpenMenu() {
        theMenu.gameObject.SetActive(true);
        theMenu.creditMenu.SetActive(false);
        // The camera sits one main-menu height below the panel's position.
        Camera.main.transform.position = theMenu.mainMenu.transform.position - Vector3.up * theMenu.mainMenu.transform.localScale.y;
        Camera.main.orthographicSize = theMenu.CameraSize;
        ChangeState(GAMESTATE.MENU_MAIN);
        theMenu.UpdateData();
    }
}
