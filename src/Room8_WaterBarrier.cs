/*
 * Disables the barrier at start once the save holds the WATER spell.
 */
using UnityEngine;

public class Room8_WaterBarrier : MonoBehaviour {
	
	private Game_Data gameData;
	
	void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	void Start () {
		if(gameData.SaveFile().HasSpell("WATER")){
			gameObject.SetActive(false);
		}
	}
	
	void Update () {
	}
}
