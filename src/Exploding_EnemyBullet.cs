/*
 * Moves an enemy bullet each frame by its set velocity, scaled by Game_Data's delta. Hitting the
 * player calls PlayerDied and pushes the player away. The bullet breaks on hitting the player or a
 * brick, and also, outside challenge mode, on a fireball whose level is at least
 * requiredFireballLevel; every fireball that touches it is consumed. Breaking hides the sprite,
 * disables the collider and plays particles, and Update destroys the object once they stop.
 */
using UnityEngine;

public class Exploding_EnemyBullet : MonoBehaviour
{
	private Game_Data gameData;

	private Vector3 myVel = new Vector2(0.0f, 0.0f);

	public  ParticleSystem deathParticles;

	private bool destroyBullet;
	
	public int requiredFireballLevel = 1;
	
	public float throwbackSpeed = 10.0f;
	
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
			}

			return;
		}
		
		gameObject.transform.position += myVel * gameData.GetDelta();
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			collision.gameObject.GetComponent<Controls>().PlayerDied();
			
			Vector3 tempVec = gameObject.transform.position - collision.gameObject.transform.position;
			// The push is the player-minus-bullet offset times throwbackSpeed, so it points away
			// from the bullet and grows with distance: a 0.5-unit offset at speed 10 gives a speed
			// of 5.
			collision.gameObject.GetComponent<Rigidbody>().velocity = -tempVec * throwbackSpeed;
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
			
				if (collider.gameObject.GetComponent<Fireball_Script>().GetLevel() < requiredFireballLevel)
				{
					return;
				}
			
				DestroyBullet();
			}
		}
	}

	public void DestroyBullet()
	{
		destroyBullet = true;
		gameObject.GetComponent<PackedSprite>().Hide(true);
		GetComponent<Collider>().enabled = false;

		deathParticles.gameObject.SetActive(true);
		deathParticles.Play();
	}

	public void SetVelocity(Vector2 vel)
	{
		myVel = new Vector3(vel.x, vel.y, 0.0f);
	}
}
