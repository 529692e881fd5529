using UnityEngine;

/// <summary>
/// Ordinary door: the player touching it goes to the named room and door. Beside it, Boss_Room_To_Room
/// is the door into a boss room.
/// </summary>
public class Room_To_Room : MonoBehaviour
{
	private Game_Data gameData;
	
	public enum DIRECTION {LEFT,RIGHT,UP,DOWN};
	
	public string TeleportLocation_Room;
	public string TeleportLocation_Door;
	public string TeleportLocationAlternative_Room;
	public string TeleportLocationAlternative_Door;
	
	public GameObject disabledObject;
	public DIRECTION spawnDirection = DIRECTION.LEFT;
	public bool inWater;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void DisableDoorObject()
	{
		if(disabledObject)
			Destroy(disabledObject);
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			gameData.NewPlayer(TeleportLocation_Room, TeleportLocation_Door);
		}
	}
	
	/// <summary>
	/// Spawns 1.25 units inside the room, opposite the side the door faces; z is always 0.
	/// </summary>
	public Vector3 GetSpawnPoint()
	{
		Vector3 offset = Vector3.zero;
		if(spawnDirection == DIRECTION.LEFT)
			offset.x = 1.25f;
		else if(spawnDirection == DIRECTION.RIGHT)
			offset.x = -1.25f;
		else if(spawnDirection == DIRECTION.UP)
			offset.y = 1.25f;
		else
			offset.y = -1.25f;
		return new Vector3(gameObject.transform.position.x + offset.x, gameObject.transform.position.y + offset.y, 0);
	}
}
