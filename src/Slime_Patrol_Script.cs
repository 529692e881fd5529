/*
 * Moves a slime sideways along its patrol, turns it at patrol markers and handles its death.
 * Update slides it along world x in a direction set by the sign of its x scale, or, while
 * spinning, along SpinDirection, which White_Slime_Fall aims at the player. Slime_Patrol_Info
 * triggers call PatrolInfoCollision, which may kill a falling slime or hand the slime back to the
 * marker's UpdateObject. Fireball deaths go through DestroySlime, which plays particles and
 * destroys the object in Update once they finish; kill-zone triggers destroy it at once. A linked
 * SlimeBoss is told of either death.
 */
using System;
using UnityEngine;

public class Slime_Patrol_Script : MonoBehaviour
{
	private Game_Data gameData;
	public PackedSprite mySprite;
	public bool spinning;
	/// <summary>
	/// Set once a particle death starts; blocks a second death and switches Update to waiting for
	/// the particles.
	/// </summary>
	bool destroySlime = false;
	
	public ParticleSystem deathParticles;
	
	public SlimeBoss bossSlime;
	
	public float Speed = 0.5f; 
	
	private Vector3 movement = new Vector3(1.0f, 0.0f, 0.0f);
	
	public bool clockwise = true;
	
	Vector3 SpinDirection = new Vector3(0,0,0);
	
	string lastDirectionObject = "";
	
	public int requiredFireballLevel = 1;
	
	
	
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		// Example: the default Speed of 0.5 becomes 0.6 in challenge mode.
		if(gameData.inChallengeMode)
			Speed *= 1.2f;
		
	}
	
	// Use this for initialization
	void OnEnable()
	{
		SetClockwise(clockwise);
	}
	
	/// <summary>
	/// Clockwise means positive x scale, which Update turns into movement toward negative x.
	/// </summary>
	public void SetClockwise(bool clock)
	{
		clockwise = clock;
		float scaleX;
		if(clockwise)
			scaleX = Mathf.Abs(gameObject.transform.localScale.x);
		else
			scaleX = -Mathf.Abs(gameObject.transform.localScale.x);
		
		gameObject.transform.localScale = new Vector3(scaleX, gameObject.transform.localScale.y, 
			gameObject.transform.localScale.z);
	}
	
	public void DestroySlime()
	{
		if(destroySlime)
			return;
		mySprite.gameObject.SetActive(false);
		GetComponent<Collider>().enabled = false;
		destroySlime = true;
		deathParticles.Play();
		if(bossSlime != null)
			bossSlime.SlimeDeath();
	}
	
	public void DestroySlime_Quiet()
	{
		Destroy(gameObject);
	}
	
	public void SetBoss(SlimeBoss boss)
	{
		bossSlime = boss;
	}
	
	void OnTriggerStay( Collider collider)
	{
		if(collider.gameObject.tag == "SlimeKill_OnEnter" && !IsSpinning())
		{
			// A slime already dying with particles is left to finish, so the boss isn't told
			// twice.
			if(destroySlime)
				return;
			gameObject.GetComponent<Collider>().enabled = false;
			if(bossSlime != null)
				bossSlime.SlimeDeath();
			DestroySlime_Quiet();
		}
		
	}
	
	public void PatrolInfoCollision(Collider collider)
	{
		// Repeated calls from the marker just used are ignored until a differently named marker is
		// hit.
		if(collider.gameObject.name == lastDirectionObject)
			return;
			
		// A boss's slime meeting a marker for the other direction stops colliding with it for
		// good, without recording it as the last marker.
		if(collider.gameObject.GetComponent<Slime_Patrol_Info>().clockwise != clockwise && bossSlime != null)
		{
			Physics.IgnoreCollision(collider, GetComponent<Collider>());
			return;
		}
			
		lastDirectionObject = collider.gameObject.name;
		
		// A falling slime dies on the first marker it reaches instead of being redirected.
		if(gameObject.GetComponent("White_Slime_Fall") as White_Slime_Fall != null &&
			gameObject.GetComponent<White_Slime_Fall>().falling)
		{
			
			if(gameObject.GetComponent("LittleSlimeDeath"))
				gameObject.GetComponent<Collider>().enabled = false;
			DestroySlime();
			return;
		}
		
		if(gameObject.GetComponent("Blue_Slime_Fall") as Blue_Slime_Fall != null &&
			gameObject.GetComponent<Blue_Slime_Fall>().falling)
		{
			DestroySlime();
			return;
		}
		
		if(spinning)
		{
			spinning = false;
			mySprite.gameObject.transform.eulerAngles = new Vector3(0,0,0);
		}
			
		collider.gameObject.GetComponent<Slime_Patrol_Info>().UpdateObject(gameObject);
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		
		if(collider.gameObject.tag == "Fireball")
		{
			if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning())
				return;
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			// The fireball is used up even when too weak to kill.
			if(collider.gameObject.GetComponent<Fireball_Script>().GetLevel() < requiredFireballLevel)
				return;
			
			gameData.SaveFile().KilledSlime();
			
			// Levels outside 1 to 4 record only KilledSlime.
			if(requiredFireballLevel == 1)
				gameData.SaveFile().KilledGreenEnemy();
			else if(requiredFireballLevel == 2)
				gameData.SaveFile().KilledRedEnemy();
			else if(requiredFireballLevel == 3)
				gameData.SaveFile().KilledBlueEnemy();
			else if(requiredFireballLevel == 4)
				gameData.SaveFile().KilledWhiteEnemy();
				
			DestroySlime();
		}
		else if(collider.gameObject.tag != "Player" && collider.gameObject.tag != "SlimeKill_OnEnter" )
		{
			// Non-boss slimes keep their trigger contacts with markers; other objects, and markers
			// met by a boss's slimes, have collisions with this slime ignored while both colliders
			// are enabled.
			if(bossSlime == null && collider.gameObject.tag == "Patrol_Info")
				return;
			
			if(collider.enabled && gameObject.GetComponent<Collider>().enabled)
				Physics.IgnoreCollision(collider, gameObject.GetComponent<Collider>());
		}
		
	}
	
	public bool IsSpinning()
	{
		return spinning;
	}
	
	public void SetSpinning()
	{
		
		spinning = true;
	}
	
	public void SetDirectionToSpin(Vector3 spinDir)
	{
		// z is cleared after normalising, so the spin keeps the slime at its own depth.
		SpinDirection = spinDir - gameObject.transform.position;
		SpinDirection.Normalize();
		SpinDirection.z = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(destroySlime)
		{
			if(!deathParticles.IsAlive())
				Destroy(gameObject);
		}
		else
		{
			if(spinning)
			{
				// Example at Speed 0.5: a spinning slime moves 2.5 units per GetDelta unit, or
				// 1.25 with Blue_Slime_Fall.
				mySprite.gameObject.transform.Rotate(new Vector3(0,0,300 * gameData.GetDelta()));
				if(gameObject.GetComponent("Blue_Slime_Fall") != null)
					gameObject.transform.Translate(SpinDirection * Speed * 2.5f * gameData.GetDelta(), Space.World);
				else
					gameObject.transform.Translate(SpinDirection * Speed * 5.0f * gameData.GetDelta(), Space.World);
				
			}
			else
			{
				if(gameObject.transform.localScale.x > 0)
					gameObject.transform.Translate(-movement * Speed * gameData.GetDelta(), Space.World);
				else
					gameObject.transform.Translate(movement * Speed * gameData.GetDelta(), Space.World);
			}
		}
	}
	
	void OnDrawGizmos()
	{
		
		
	}
}
