/*
 * Moves a jelly enemy, which either wanders in a straight line and bounces off obstacles found by
 * raycasts or travels straight to a given target. A fireball of at least the required level kills
 * it, records the kill in the save file and lets the death particles finish before the object is
 * destroyed.
 */
using UnityEngine;

public class JellyBounce : MonoBehaviour
{
	private Game_Data gameData;
	
	Vector3 movement;
	
	public float speed = 1.0f;
	
	private bool allowedToMove = true;
	public bool forcedMovement = false;
	private Vector3 forcedPosition;
	
	public int requiredFireballLevel = 1;
	private bool destroyJelly = false;
	
	public ParticleSystem deathParticles;
	public PackedSprite mySprite;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable()
	{
		// Each axis is the difference of two values in [0, 100], normalised with z set to 0.
		movement = new Vector3(Random.Range(0f, 100f) - Random.Range(0f, 100f), Random.Range(0f, 100f) - Random.Range(0f, 100f), 0);
		movement.Normalize();
	}
	
	public void ForcePosition(Vector3 pos)
	{
		// A zero vector cancels forced movement, so the origin cannot be used as a target.
		if(pos == Vector3.zero)
		{
			forcedMovement = false;
		}
		else
		{
			forcedMovement = true;
			forcedPosition = pos;
		}
	}
	
	void Update()
	{
		
		//kill me if the jelly is busy dying
		if(destroyJelly == true)
		{
			if(deathParticles.IsAlive(true) == false)
			{
				Destroy(gameObject);
			}
			return;
		}
		
		if(allowedToMove == false)
		{
			return;
		}
		
		if(forcedMovement == true)
		{
			// Forced travel runs at three times speed. MoveTowards lands exactly on the target, so
			// the equality check ends it.
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, forcedPosition, speed * 3f * gameData.GetDelta());
			if(gameObject.transform.position == forcedPosition)
			{
				forcedMovement = false;
			}
			return;
		}
		
		RaycastHit hit;
		RaycastHit hitSmall = new RaycastHit();
		
		// Both rays are as long as the jelly's x scale. Because || short-circuits, the second ray
		// is cast only when the first misses, so hitSmall has a collider only in that case.
		if(Physics.Raycast(gameObject.transform.position - new Vector3(0,0, 5), movement, out hit, gameObject.transform.localScale.x)
			|| Physics.Raycast(gameObject.transform.position, movement, out hitSmall, gameObject.transform.localScale.x))
		{
			// Story triggers and other jellies found by the near ray are passed through without a
			// bounce.
			if(hitSmall.collider && (hitSmall.collider.gameObject.GetComponent("StoryTrigger") as StoryTrigger != null
				|| hitSmall.collider.gameObject.GetComponent("JellyBounce") as JellyBounce != null))
			{
			}
			else
			{
				forcedMovement = false;
				
				if(hit.collider)
				{
					// Reverses the axis that the normal points along most, with up to 10% jitter
					// taken from the old value. For an x of 0.8, the new x lies between -0.88 and
					// -0.72 before normalising.
					if(Mathf.Abs(hit.normal.x) > Mathf.Abs(hit.normal.y))
						movement.x = -movement.x + Random.Range(0, movement.x / 10f) - Random.Range(0, movement.x / 10f);
					else
						movement.y = -movement.y + Random.Range(0, movement.y / 10f) - Random.Range(0, movement.y / 10f);
				}
				else if(hitSmall.collider)
				{
					if(Mathf.Abs(hitSmall.normal.x) > Mathf.Abs(hitSmall.normal.y))
						movement.x = -movement.x + Random.Range(0, movement.x / 10f) - Random.Range(0, movement.x / 10f);
					else
						movement.y = -movement.y + Random.Range(0, movement.y / 10f) - Random.Range(0, movement.y / 10f);
				}
				
				movement.Normalize();
				movement.z = 0;
			}
		}
		
		gameObject.transform.Translate(movement * speed * gameData.GetDelta());
		
	}
	
	void OnCollisionEnter(Collision collision)
	{
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			// Weaker fireballs are still destroyed but leave the jelly alive. The level number
			// chooses which colour of kill is recorded.
			if(collider.gameObject.GetComponent<Fireball_Script>().GetLevel() >= requiredFireballLevel)
			{
				destroyJelly = true;
				
				mySprite.gameObject.SetActive(false);
				
				if(requiredFireballLevel == 1)
				{
					gameData.SaveFile().KilledGreenEnemy();
				}
				else if(requiredFireballLevel == 2)
				{
					gameData.SaveFile().KilledRedEnemy();
				}
				else if(requiredFireballLevel == 3)
				{
					gameData.SaveFile().KilledBlueEnemy();
				}
				else if(requiredFireballLevel == 4)
				{
					gameData.SaveFile().KilledWhiteEnemy();
				}
				
				gameData.SaveFile().KilledJelly();
		
				//KILL ME
				deathParticles.Play();
				GetComponent<Collider>().enabled = false;
			}
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	void OnDrawGizmos()
	{
	}
	
	public void MoveToPosition(Vector3 pos, float newSpeed)
	{
		// newSpeed stays in effect after arrival. Only z snaps to the target at once, while x and
		// y are kept and then covered by forced movement.
		this.speed = newSpeed;
		this.forcedMovement = true;
		AllowedToMove(true);
		forcedPosition = pos;
		pos.x = gameObject.transform.position.x;
		pos.y = gameObject.transform.position.y;
		gameObject.transform.position = pos;	//snap to x and y position
	}
	
	public void AllowedToMove(bool allowed)
	{
		allowedToMove = allowed;
	}
	
}
