using UnityEngine;

/// <summary>
/// The info book's map: one child of rooms per room, shown once visited, and a marker on the current room.
/// </summary>
public class Map : MonoBehaviour
{
	private Game_Data gameData;
	
	public GameObject rooms;
	public GameObject currentRoomMarker;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void UpdateCurrentRoom()
	{
		string current = gameData.thePlayer.currentRoom.name.Replace("(Clone)", string.Empty);
		for(int i = 0; i < rooms.transform.childCount; i++)
		{
			GameObject room = rooms.transform.GetChild(i).gameObject;
			room.SetActive(gameData.SaveFile().roomsVisited.Contains(room.name));
			if(room.name == current)
			{
				currentRoomMarker.transform.position = room.transform.position;
			}
		}
	}
}
