/*
 * Shows a word-wrapped message with a continue prompt that suits the device, then resumes play and
 * destroys itself when the player releases space, clicks or touches it. Play stays paused if the
 * running text sequence's pending after-action entry freezes the character.
 */
using UnityEngine;

public class Pickup_Popup : MonoBehaviour {
	
	public TextMesh myText;
	public TextMesh instructions;
	private Game_Data gameData;
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	/// <summary>
	/// Greedy wrap: words join the current line until adding one would pass lineLength, and a
	/// standalone "/n" token forces a break. Joining puts a space before every word, and
	/// Substring(1) removes only the first line's leading space. Each later line starts with the
	/// word that broke it.
	/// </summary>
	string ResolveTextSize( string input , int lineLength) {
		
        string[] myWords = input.Split( " "[0] );
        string outputText = string.Empty;
		string newLine = string.Empty;
        foreach(string word in myWords) {
			string newString = newLine + " " + word;
			if(newString.Length > lineLength || word == "/n"){
				outputText = outputText + newLine + "\n";
				newLine = word.Replace("/n",string.Empty);
			}else{
				newLine = newString;
			}
        }
		outputText = outputText + newLine;
		return outputText.Substring(1,outputText.Length-1);
	}
	
	
	public void Popup(string theText){
		myText.text = ResolveTextSize(theText,27);
		
		// The prompt matches the input paths below: Update listens for space only off Android,
		// while a click or touch works everywhere.
		if(gameData.deviceType == "Android"){
			instructions.text = "[Tap here to Continue]";
		}else{
			instructions.text = "[Press SPACE to Continue]";
		}
	}
	
	void Update () {
		if(gameData.deviceType != "Android" && Input.GetKeyUp(KeyCode.Space)){
			ButtonTouched(true);
		}
	}
	
	public void ButtonTouched(bool touched){
		gameData.popupOnScreen = false;
		// Leaves the game paused while the sequence still freezes the character. Otherwise it
		// unpauses and unfreezes a player that is not stone.
		if(gameData.textFactory.IsPlaying() && gameData.textFactory.textToDo[0].afterActionText != string.Empty && gameData.textFactory.textList[gameData.textFactory.textToDo[0].afterActionText].freezeCharacter){
			
		}else{
			gameData.PauseGame(false);
			
			if(gameData.thePlayer && gameData.thePlayer.isStone == false){
				gameData.FreezePlayer(false);
			}
		}
		Destroy(gameObject);
	}
	
	void OnMouseDown(){
		ButtonTouched(true);
	}
	
	void OnTouchUp(){
		ButtonTouched(false);
	}
}
