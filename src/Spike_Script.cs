/*
 * A spike that kills a touching player at most once per baseDamageTimeout seconds of game delta.
 * With errorcheckDeath set, it calls the no-loss death with no timeout. Fireballs are destroyed,
 * and other colliders are made to ignore it.
 */
using UnityEngine;

public class Spike_Script : MonoBehaviour {
	private Game_Data gameData;
	private float baseDamageTimeout = 1.0F;
	private float damageTimeout = 0.0F;
	public bool errorcheckDeath = false;
	// Use this for initialization
	void Awake () {
		gameData = (Game_Data)GameObject.Find ("GAME_DATA").GetComponent (typeof(Game_Data));
	}
	
	// Update is called once per frame
	void Update () {
		// The timeout runs down with time, touched or not.
		if(damageTimeout > 0.0f) {
			damageTimeout -= gameData.GetDelta();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(!collider.enabled || !gameObject.GetComponent<Collider>().enabled) {
			return;
		}
	
		if(collider.gameObject.tag == "Player") {
			if(errorcheckDeath) {
				collider.gameObject.GetComponent<Controls>().PlayerDied_NoLoss();
				return;
			}
			else if(damageTimeout > 0.0f) {
				return;
			}
			else {
				// For example, a hit sets the timeout to 1.0, so any player contact during the
				// next second of GetDelta time returns early.
				damageTimeout = baseDamageTimeout;
			}
			
			collider.gameObject.GetComponent<Controls>().PlayerDied();
		}
		else if(collider.gameObject.tag == "Fireball") {
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
		else {
			Physics.IgnoreCollision(collider, gameObject.GetComponent<Collider>());
		}
	}
}
