/*
 * Makes an obstacle that only a fireball of at least myLevel can break. A weaker fireball just
 * shows a story message. A strong enough one shows a different message, swaps the idle particles
 * for falling ones and turns off the collider so the player can pass. Update removes the object
 * once neither particle system is playing.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{
	#region Variables
	private Game_Data gameData;

	public ParticleSystem myParticles;
	public ParticleSystem fallingParticles;

	public Color particleColor = Color.red;
	private Color lastParticleColor = Color.red;

	public int myLevel = 1;

	/// <summary>
	/// The barrier's level is appended to both keys, so a level 2 barrier shows
	/// NeedBetterFireball_2 or DestroyedFirstBarrier_2.
	/// </summary>
	public string base_StoryTrigger = "NeedBetterFireball_";
	public string base_StoryTrigger2 = "DestroyedFirstBarrier_";
	#endregion
	
	#region Unity Defaults
	void Start()
	{
		
	}
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

		// Kept off so the falling effect starts only when the barrier breaks.
		fallingParticles.playOnAwake = false;
	}

	void OnEnable()
	{
		myParticles.Play();
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();

			if(collider.gameObject.GetComponent<Fireball_Script>().GetLevel() < myLevel)
			{
				collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();

				gameData.textFactory.DisplayText(base_StoryTrigger + myLevel);
			}
			else
			{
				gameData.textFactory.DisplayText(base_StoryTrigger2 + myLevel);

				// destroy barrier
				fallingParticles.Play();
				myParticles.Stop();

				// barrier shouldnt block player anymore
				this.gameObject.GetComponent<Collider>().enabled = false;
			}
		}
	}

	void Update()
	{
		// when the particles are done, destroy
		if(!myParticles.isPlaying && !fallingParticles.isPlaying)
		{
			Destroy(this.gameObject);
		}
	}

	void OnDrawGizmos()
	{
		if(lastParticleColor != particleColor)
		{
			// mypar + fallpar
			lastParticleColor = particleColor;
			myParticles.startColor = particleColor;
			fallingParticles.startColor = particleColor;
		}
	}
	#endregion
}
