/*
 * Moves an enemy bullet at the velocity given by SetVelocity and, when it hits the player, sets
 * the player's velocity from the knockback passed alongside it. It breaks on hitting the player or
 * a brick. Outside challenge mode a fireball also breaks it and records a destroyed enemy bullet
 * in the save file; in challenge mode the fireball is only consumed.
 */
using UnityEngine;

public class GreenPlant_EnemyBullet : MonoBehaviour
{
	private Game_Data gameData;
	
	private Vector3 myVel = new Vector2(0, 0);
	
	public  ParticleSystem deathParticles;
	
	private bool destroyBullet;
	
	private Vector2 myKnockback;
	
	// Use this for initialization
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (destroyBullet)
		{
			if (!deathParticles.isPlaying)
			{
				Destroy(gameObject);
			} else
			{
				// The collider stays enabled when the bullet breaks; it is switched off here, on
				// the next frame, while the particles play.
				GetComponent<Collider>().enabled = false;
			}
			
			return;
		}
		
		gameObject.transform.position += myVel * gameData.GetDelta();
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			collision.gameObject.GetComponent<Rigidbody>().velocity = myKnockback * 10.0f;
		}
		
		if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "Brick")
		{
			DestroyBullet();
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Fireball")
		{
			if (gameData.inChallengeMode)
			{
				collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			} else
			{
				collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
				
				DestroyBullet();
				gameData.SaveFile().DestroyedEnemyBullet();
			}
		}
	}
	
	public void DestroyBullet()
	{
		destroyBullet = true;
		gameObject.GetComponent<PackedSprite>().Hide(true);
		
		deathParticles.gameObject.SetActive(true);
		deathParticles.Play();
	}
	
	public void SetVelocity(Vector2 vel, Vector2 knockback)
	{
		myKnockback = knockback;
		myVel = new Vector3(vel.x, vel.y, 0.0f);
	}
}
