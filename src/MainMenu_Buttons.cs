/*
 * Handles a click on one main-menu button whose role is set by myButton. Some buttons toggle the
 * news panel or open a page, some ask Menu to scroll to another screen, and four link buttons
 * fetch a target URL from a remote script and open it. Clicks are ignored while Menu.IsMoving
 * reports that the camera is still scrolling.
 */
using UnityEngine;
using System.Collections;

public class MainMenu_Buttons : MonoBehaviour{
	public enum MAINMENU_BUTTONTYPE{
		TWITTER, FACEBOOK, PLAY, ACHIEVEMENTS, OPTIONS, CREDITS, WEBSITE, REVIEW, STOLENGAME, 
		NEWS, CLOSENEWS
	}
	
	public MAINMENU_BUTTONTYPE myButton;
	public Menu myMenu;
    public GameObject newsObject;
	
	private Game_Data gameData;
    /// <summary>
    /// Set when the application is paused; getPHPString reads it to tell whether opening the first
    /// link took the user out of the app.
    /// </summary>
    private bool leftApp = false;

    private string siteToVisit = "www.studio-site.example";


	private string location = string.Empty;

    void OnApplicationPause(){
        leftApp = true;
    }

    void Awake(){
        gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();
    }

    void Update(){}

    

    //當按下按鈕時呼叫。開啟網頁連結到官方or開啟別的Menu
    void ButtonTouched(bool touched){
		// OnMouseUp always passes false, so only a false argument with the camera at rest gets
		// past this check.
		if(touched || myMenu.IsMoving()) return;

        //主畫面開啟遊戲新聞(最新消息)的按鈕
        if(myButton == MAINMENU_BUTTONTYPE.NEWS){
            newsObject.SetActive(true);
        }
        //新聞(最新消息)關閉按鈕
        else if(myButton == MAINMENU_BUTTONTYPE.CLOSENEWS){
            newsObject.SetActive(false);
        }
		else if(myButton == MAINMENU_BUTTONTYPE.STOLENGAME){
            //開啟未授權遊戲網頁
            Application.ExternalEval("window.open('http://www.studio-site.example/GameStolen.html','Window title')");
		}
		else if(myButton == MAINMENU_BUTTONTYPE.PLAY){
			myMenu.Change(GAMESTATE.MENU_PLAY);
		}
		else if(myButton == MAINMENU_BUTTONTYPE.OPTIONS){
			myMenu.Change(GAMESTATE.OPTIONS);
		}
		else if(myButton == MAINMENU_BUTTONTYPE.ACHIEVEMENTS){
			myMenu.Change(GAMESTATE.ACHIEVEMENTS);
		}
		else if(myButton == MAINMENU_BUTTONTYPE.CREDITS){
			myMenu.Change (GAMESTATE.CREDITS);
		}
		else if(myButton == MAINMENU_BUTTONTYPE.FACEBOOK){
            location = "Facebook";
			// The coroutine is started by name, so this string must match the method name exactly.
			StartCoroutine("getPHPString");
		}
		else if(myButton == MAINMENU_BUTTONTYPE.TWITTER){
            location = "Twitter";
			StartCoroutine("getPHPString");
		}
		else if(myButton == MAINMENU_BUTTONTYPE.WEBSITE){
            location = "Website";
			StartCoroutine("getPHPString");
		}
        else if(myButton == MAINMENU_BUTTONTYPE.REVIEW){
            location = "Review";
            StartCoroutine("getPHPString");
        }
	}

	//從遠端網站取得要開啟的連結
	IEnumerator getPHPString(){
		WWW www;
		
		// Sends the device type and chosen location as query parameters; the response body is used
		// as the URL to open.
		www = new WWW("http://www.redirect-host.example/redirect.php?device=" + gameData.deviceType + "&destination=" + location);
		yield return www;

		siteToVisit = www.text;

		Application.OpenURL(siteToVisit);

        // After one second, a seen pause only resets the flag. With no pause, a second request
        // with "2" appended to the destination is made and that URL is opened.
        yield return new WaitForSeconds(1);
        if(leftApp){
            leftApp = false;
        }
        else{
            www = new WWW("http://www.redirect-host.example/redirect.php?device=" + gameData.deviceType + "&destination=" + location + "2");
            yield return www;
            
            siteToVisit = www.text;
            
            Application.OpenURL(siteToVisit);
        }
    }

	void OnMouseUp(){
		ButtonTouched(false);
	}

}
