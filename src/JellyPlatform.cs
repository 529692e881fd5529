using UnityEngine;

public class JellyPlatform : MonoBehaviour
{
	private Game_Data gameData;

	// Use this for initialization
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}


	// Use this for initialization
	void Start()
	{
		// The player passes through the jelly's collider; other bodies still collide with it.
		Physics.IgnoreCollision(gameData.thePlayer.GetComponent<Collider>(), GetComponent<Collider>());
	}

	// Update is called once per frame
	void Update()
	{
	}
}
