/*
 * Kills both this jelly and the player on contact: it hides its "sprite" child, plays particles
 * and calls PlayerDied on Game_Data's player. Update destroys the jelly once the particles are no
 * longer alive.
 */
using UnityEngine;

public class Jelly_KillOnContact : MonoBehaviour
{
	private Game_Data gameData;
	
	public ParticleSystem deathParticles;

	GameObject mySprite;

	bool killJelly;

	// Use this for initialization
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		mySprite = transform.FindChild("sprite").gameObject;
	}

	// Update is called once per frame
	void Update()
	{
		if (killJelly)
		{
			if (deathParticles.IsAlive() == false)
			{
				Destroy(gameObject);
			}

			return;
		}
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			killJelly = true;

			mySprite.gameObject.SetActive(false);
			deathParticles.Play();
			
			gameData.thePlayer.PlayerDied();
		}
	}
}
