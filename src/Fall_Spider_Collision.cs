/*
 * Handles a falling spider's trigger. Fireballs are destroyed without harming it, and it ignores
 * every other non-player collider. PlayerDied is called whenever the player touches it; if the
 * player also has the Invincible spell, the spider hides its sprite and plays particles, and
 * Update destroys it once they are no longer alive.
 */
using UnityEngine;

public class Fall_Spider_Collision : MonoBehaviour
{
	private Game_Data gameData;

	private bool destroyMe;

	public ParticleSystem deathParticles;
	
	public GameObject mySprite;
	
	// Use this for initialization
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	// Update is called once per frame
	void Update()
	{
		if (destroyMe)
		{
			if (deathParticles.IsAlive() == false)
			{
				Destroy(gameObject);
			}

			return;
		}
	}

	void DestroySpider()
	{
		destroyMe = true;
		GetComponent<Collider>().enabled = false;

		mySprite.SetActive(false);
		deathParticles.gameObject.SetActive(true);
		deathParticles.Play();		
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			if (gameData.SaveFile().HasSpell("Invincible"))
			{
				DestroySpider();
			}
			
			collider.gameObject.GetComponent<Controls>().PlayerDied();
		} else if (collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		} else
		{
			Physics.IgnoreCollision(collider, gameObject.GetComponent<Collider>());
		}
	}
}
