using UnityEngine;

/// <summary>
/// The player's fireball: flies at its velocity, and its level (the wand level) decides what it breaks.
/// </summary>
public class Fireball_Script : MonoBehaviour
{
	private Game_Data gameData;
	
	private int level = 1;
	private Vector3 velocity;
	
	[HideInInspector]
	public bool destroyFireball = false;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public void SetLevel(int newLevel)
	{
		level = newLevel;
	}
	
	public int GetLevel()
	{
		return level;
	}
	
	public void SetVelocity(Vector3 newVelocity)
	{
		velocity = newVelocity;
	}
	
	/// <summary>
	/// Marks the fireball as spent, so later hits ignore it, and removes it.
	/// </summary>
	public void DestroyFireball()
	{
		destroyFireball = true;
		Destroy(gameObject);
	}
	
	void Update()
	{
		transform.position += velocity * gameData.GetDelta();
	}
}
