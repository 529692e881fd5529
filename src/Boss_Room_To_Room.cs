/*
 * A door into a boss room. When the player enters its trigger, Game_Data spawns them at one room
 * and door, or at the alternative pair once the save file marks this door's boss as dead. The door
 * also gives a spawn point beside itself and finds the room that holds it by walking up the
 * hierarchy.
 */
using UnityEngine;

public class Boss_Room_To_Room : MonoBehaviour {
	
	private Game_Data gameData;
	
	public enum DIRECTION {LEFT,RIGHT,UP,DOWN};
	
	/// <summary>
	/// Serializable so the four names can be set in the inspector.
	/// </summary>
	[System.Serializable]
	public class OtherDoor {
		public string TeleportLocation_Room;
		public string TeleportLocation_Door;
		public string TeleportLocationAlternative_Room;
		public string TeleportLocationAlternative_Door;
	}
	
	public OtherDoor myOptions;
	public BOSSTYPE bossType;
	public bool changeColor;
	
	public GameObject mySprite;
	public GameObject disabledObject;
	public DIRECTION spawnDirection = DIRECTION.LEFT;
	public Barrier myBarrier;
	
	public bool inWater;
	
	public bool showLines = true;
	
	int myColor = -1;
	
	public Color myLightColor = Color.white;
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Update () {
	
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
			// && binds tighter than ||, so each boss type is tested only against its own flag; any
			// other type always takes the normal route.
			if(bossType == BOSSTYPE.PLANT && gameData.SaveFile().plantBossDead ||
				bossType == BOSSTYPE.SPIDER && gameData.SaveFile().spiderBossDead ||
				bossType == BOSSTYPE.SLIME && gameData.SaveFile().slimeBossDead ||
				bossType == BOSSTYPE.JELLY && gameData.SaveFile().jellyBossDead)
			{
				gameData.NewPlayer(myOptions.TeleportLocationAlternative_Room,myOptions.TeleportLocationAlternative_Door);
			}
			else
			{
				gameData.NewPlayer(myOptions.TeleportLocation_Room,myOptions.TeleportLocation_Door);
			}
		}
	}
	
	public Vector3 GetSpawnPoint()
	{
		// LEFT adds 1.25 to x, RIGHT subtracts it, UP adds 1.25 to y, and DOWN subtracts it.
		// Example: a LEFT door at x = 10 spawns the player at x = 11.25. z is forced to 0.
		if(spawnDirection == DIRECTION.LEFT)
		{
			return new Vector3(gameObject.transform.position.x + 1.25f,gameObject.transform.position.y,0);
		}
		else if(spawnDirection == DIRECTION.RIGHT)
		{
			return new Vector3(gameObject.transform.position.x - 1.25f,gameObject.transform.position.y,0);
		}
		else if(spawnDirection == DIRECTION.UP)
		{
			return new Vector3(gameObject.transform.position.x,gameObject.transform.position.y + 1.25f,0);
		}
		else
		{
			return new Vector3(gameObject.transform.position.x,gameObject.transform.position.y - 1.25f,0);
		}
	}
	
	public Room_Info GetRoom()
	{
		// The walk starts at the parent, so the door's own name is never tested; it returns null
		// if the root is reached without a "ROOM_" name.
		GameObject obj = gameObject.transform.parent.gameObject;
		
		while(!obj.name.StartsWith("ROOM_"))
		{
			if(obj.transform.parent == null)
			{
				return null;
			}
			
			obj = obj.transform.parent.gameObject;
		}
		
		return obj.GetComponent<Room_Info>();
	}
	
	public int GetColor()
	{
		return myColor;
	}
	
	void OnDrawGizmos()
	{
	}
}
