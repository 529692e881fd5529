/*
 * Shows its story text and stays active only while the save has the WATER spell but not JUMP2;
 * otherwise it disables itself at start.
 */
using UnityEngine;

public class Room11_Barrier : MonoBehaviour {
	
	private Game_Data gameData;
	public Barrier myBarrier;
	public string storyText = "Room11_NewBarrier";
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	void Start () {
		if(!gameData.SaveFile().HasSpell("WATER") || gameData.SaveFile().HasSpell("JUMP2")){
			gameObject.SetActive(false);
		}else{
			gameData.textFactory.DisplayText(storyText);
		}
	}
	
	void Update () {
	}
}
