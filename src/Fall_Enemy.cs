/*
 * Drives a hanging enemy sprite that drops at fallSpeed when the player enters this object's
 * trigger, climbs back at upSpeed, then snaps to where it started. The drop ends one sprite
 * height, taken from the sprite's local y scale, below this object's own y. Every step is scaled
 * by Game_Data's delta.
 */
using UnityEngine;

public class Fall_Enemy : MonoBehaviour
{
	private Game_Data gameData;
	
	public PackedSprite mySprite;
	
	public float fallSpeed = 1.0f;
	public float upSpeed = 0.5f;
	
	private bool falling;
	private bool goingUp;
	
	private Vector3 startingPos;
	
	private float randomStartTime;
	
	// Use this for initialization
	void Awake()
	{
		startingPos = mySprite.gameObject.transform.position;
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		
		// Random.Range gives 0 to 30, and dividing by 30 turns it into a delay of 0 to 1 before
		// the paused animation starts, so sprites placed together start at different times.
		randomStartTime = Random.Range(0.0f, 30.0f)/30.0f;
		mySprite.PauseAnim();
	}
	
	void OnEnable()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if (randomStartTime > 0)
		{
			randomStartTime -= gameData.GetDelta();
			
			if (randomStartTime <= 0)
			{
				mySprite.Start();
			}
		}
		
		if (falling)
		{
			mySprite.gameObject.transform.position -= new Vector3(0, fallSpeed * gameData.GetDelta(), 0);
			
			if (mySprite.gameObject.transform.position.y <= gameObject.transform.position.y - mySprite.gameObject.transform.localScale.y)
			{
				falling = false;
				goingUp = true;
				mySprite.PlayAnim("Climb");
			}
		}
		
		if (goingUp)
		{
			mySprite.gameObject.transform.position += new Vector3(0, upSpeed * gameData.GetDelta(), 0);
			
			if (mySprite.gameObject.transform.position.y >= startingPos.y)
			{
				goingUp = false;
				falling = false;
				// Snapping back removes any overshoot left by the last upward step.
				mySprite.gameObject.transform.position = startingPos;
				mySprite.PlayAnim("Idle");
			}
		}
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			mySprite.PlayAnim("Fall");
			falling = true;
		}
	}
}
