/*
 * Removes this object at start unless the save file holds the WATER spell.
 */
using UnityEngine;

public class OnlyIfWater : MonoBehaviour
{
	#region Variables
	private Game_Data gameData;
	#endregion
	
	#region Unity Defaults
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Start()
	{
		if(!gameData.SaveFile().HasSpell("WATER") )
		{
			Destroy(gameObject);
		}
	}
	
	void Update()
	{
		
	}
	#endregion
}
