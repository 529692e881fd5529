using UnityEngine;

public class Slime_KillOnContact : MonoBehaviour {
	private Game_Data gameData;
	public ParticleSystem deathParticles;
	public GameObject mySprite;
	private bool killSlime = false;
	
	// Use this for initialization
	void Awake () {
		gameData = (Game_Data)GameObject.Find ("GAME_DATA").GetComponent (typeof(Game_Data));
		// This replaces any sprite set in the Inspector with the child named sprite.
		mySprite = transform.FindChild("sprite").gameObject;
	}
	
	public void KillPlayer () {
		mySprite.gameObject.SetActive(false);
		deathParticles.Play();
		gameData.thePlayer.PlayerDied();
		
		killSlime = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(killSlime) {
			// IsAlive(true) includes child particle systems, so the slime waits for every effect
			// to end.
			if(!deathParticles.IsAlive(true)) {
				if(gameObject.GetComponent("Slime_Patrol_Script") != null) {
					// Free up our key slot
					gameObject.GetComponent<Slime_Patrol_Script>().DestroySlime();
				}
				
				Destroy(gameObject);
			}
				
			return;
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		//can't do anything harmful when spinning
		if(gameObject.GetComponent<White_Slime_Fall>() != null) {
			if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning() && !gameObject.GetComponent<White_Slime_Fall>().falling) {
				return;
			}
		}
		else {
			// A slime without a patrol script never spins.
			if(gameObject.GetComponent<Slime_Patrol_Script>() != null && gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning()) {
				return;
			}
		}
		
		if(collision.gameObject.tag == "Player") {
			// Little slimes stop colliding at once so one touch cannot kill twice.
			if(gameObject.GetComponent("LittleSlimeDeath") != null) {
				gameObject.GetComponent<Collider>().enabled = false;
			}
			
			KillPlayer();
		}
	}
}
