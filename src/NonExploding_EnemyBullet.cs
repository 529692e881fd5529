using UnityEngine;

public class NonExploding_EnemyBullet : MonoBehaviour {
	private Game_Data gameData;
	public Vector3 myVel = new Vector2(0.0F, 0.0F);
	public float throwbackSpeed = 10.0F;
	
	public ParticleSystem deathParticles;
	private bool destroyBullet = false;
	// Use this for initialization
	void Awake () {
		gameData = (Game_Data)GameObject.Find ("GAME_DATA").GetComponent (typeof(Game_Data));
	}
	
	// Update is called once per frame
	void Update () {
		// Once hit, the bullet stops moving and lingers only until its death particles finish,
		// then removes itself.
		if(destroyBullet) {
			if(!deathParticles.isPlaying) {
				Destroy(gameObject);
			}
			
			return;
		}
		
		gameObject.transform.position += (myVel * gameData.GetDelta());
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.tag == "Player") {
			collision.gameObject.GetComponent<Controls>().PlayerDied();
			
			// Knockback points from the bullet toward the player, scaled by distance, so a hit
			// from above at one unit with throwbackSpeed 10 gives a downward speed of 10.
			Vector3 dir = gameObject.transform.position - collision.gameObject.transform.position;
			collision.gameObject.GetComponent<Rigidbody>().velocity = -dir * throwbackSpeed;
		}
		
		// Bullets pass through anything not tagged Player or Brick.
		if(collision.gameObject.tag == "Player" || collision.gameObject.tag == "Brick") {
			DestroyBullet();
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Fireball") {
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}	
	}
	
	public void DestroyBullet () {
		destroyBullet = true;
		gameObject.GetComponent<PackedSprite>().Hide(true);
		// Disabling the collider keeps a dying bullet from hitting the player a second time.
		GetComponent<Collider>().enabled = false;
		
		// Turn on our particle system that we played for a split second when the bullet was destroyed
		deathParticles.gameObject.SetActive(true);
		
		// Make our particle effect play
		deathParticles.Play();
	}
	
	public void SetVelocity (Vector2 vel) {
		myVel = new Vector3(vel.x, vel.y, 0.0F);
	}
}
