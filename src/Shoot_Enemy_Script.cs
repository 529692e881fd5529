using UnityEngine;

public class Shoot_Enemy_Script : MonoBehaviour {
	private Game_Data gameData;
	
	public PackedSprite mySprite;
	public GameObject TheBullet;
	public float animSpeed = 0.5F;
	public float ShootSpeed = 5.0F;
	/// <summary>
	/// Starts just above zero so the first Update counts it down, plays the Shoot animation, and
	/// the following Update fires.
	/// </summary>
	private float ShootTimer = 0.01F;
	public float initialDelay = 0.0F;
	public Vector2 shootDirection = new Vector2(0.0F, -1.0F);
	public Vector2 knockBack = new Vector2(0.0F, 1.0F);
	public ParticleSystem deathParticles;
	private bool destroyPlant = false;
	public int levelBulletRequired = 1;
	// Use this for initialization
	void Awake () {
		gameData = (Game_Data)GameObject.Find ("GAME_DATA").GetComponent (typeof(Game_Data));
	}
	
	void OnEnable () {
		// The bullet on this object is only a template for Instantiate; it stays inactive so it
		// never flies itself.
		TheBullet.SetActive(false);
		
		// Pausing keeps the death particles from playing until KillPlant, so Update does not see
		// them stop too soon.
		deathParticles.Pause();
	}
	
	void Shoot() {
		//sets bullet to active and computes appropriate velocity
		GameObject bullet = Instantiate (TheBullet, TheBullet.transform.position, TheBullet.transform.rotation);
		bullet.SetActive(true);
		
		// Bullet colour matches the fireball level needed to kill this plant; values outside 1 to
		// 4 keep the template colour.
		if(levelBulletRequired == 1) {
			// Make the bullet green
			bullet.GetComponent<MeshRenderer>().material.color = Color.green;
		}
		else if(levelBulletRequired == 2) {
			// Make the bullet red
			bullet.GetComponent<MeshRenderer>().material.color = Color.red;
		}
		else if(levelBulletRequired == 3) {
			bullet.GetComponent<MeshRenderer>().material.color = new Color32(19, 132, 255, 255);
		}
		else if(levelBulletRequired == 4) {
			bullet.GetComponent<MeshRenderer>().material.color = Color.white;
		}
		
		// The first matching bullet script found receives the velocity; only the green type also
		// takes the knockback.
		if(bullet.GetComponent("GreenPlant_EnemyBullet")) {
			bullet.GetComponent<GreenPlant_EnemyBullet>().SetVelocity(shootDirection * ShootSpeed, knockBack);
		}
		else if(bullet.GetComponent("Exploding_EnemyBullet")) {
			bullet.GetComponent<Exploding_EnemyBullet>().SetVelocity(shootDirection * ShootSpeed);
		}
		else if(bullet.GetComponent("NonExploding_EnemyBullet")) {
			bullet.GetComponent<NonExploding_EnemyBullet>().SetVelocity(shootDirection * ShootSpeed);
		}
		
		// Attach our new bullet to our parent
		bullet.transform.parent = gameObject.transform.parent.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(destroyPlant) {
			if(!deathParticles.isPlaying) {
				Destroy(gameObject);
			}
			
			return;
		}
		
		//update initial delay count down timer
		if(initialDelay > 0.0f) {
			initialDelay -= gameData.GetDelta();
			return;
		}
		//check if ready to animate
		else if (ShootTimer > 0.0f) {
			// Update our timer with the automatically calculated delta time
			ShootTimer -= gameData.GetDelta();

			// The animation starts when the timer expires, and the shot follows on the next frame.
			if(ShootTimer <= 0.0F) {
				mySprite.PlayAnim("Shoot");
			}
			
			return;
		}
		//time to shoot
		else {
			Shoot();
			// animSpeed is the gap between shots, so 0.5 gives two shots a second.
			ShootTimer = animSpeed;
		}
	}

	void KillPlant() {
		// On death, create particles
		deathParticles.Play();
		
		// Hide our plant
		mySprite.gameObject.SetActive(false);
		
		TheBullet.gameObject.SetActive(false);
		
		GetComponent<Collider>().enabled = false;
		destroyPlant = true;
	}
	
	void OnCollisionEnter (Collision collision) {
		if(collision.gameObject.tag == "Player") {
			// Level 1 plants only push the player away; higher levels kill the player and the
			// plant.
			if(levelBulletRequired == 1) {
				// Do the pushback
				gameData.textFactory.DisplayText("GreenBulletTouched");
				
				collision.gameObject.GetComponent<Rigidbody>().velocity = knockBack * 10.0F;
			}
			else {
				gameData.thePlayer.PlayerDied();
			
				// Don't allow other interactions from now on
				GetComponent<Collider>().enabled = false;
			
				KillPlant();
			}
		}
	}
	
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag == "Fireball") {
			// A fireball of equal or higher level kills the plant; a weaker one is still consumed.
			if(collider.gameObject.GetComponent<Fireball_Script>().GetLevel() >= levelBulletRequired) {
				if(levelBulletRequired == 1) {
					gameData.SaveFile().KilledGreenEnemy();
				}
				else if(levelBulletRequired == 2) {
					gameData.SaveFile().KilledRedEnemy();
				}
				else if(levelBulletRequired == 3) {
					gameData.SaveFile().KilledBlueEnemy();
				}
				else if(levelBulletRequired == 4) {
					gameData.SaveFile().KilledWhiteEnemy();
				}
				
				gameData.SaveFile().KilledPlant();				
				
				// Don't allow other interactions from now on
				gameObject.GetComponent<Collider>().enabled = false;
				
				KillPlant();
			}
			
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	void OnDrawGizmos () {
		// Show the direction in which we are facing with bullets
		Gizmos.color = Color.red;
		// Clamping each axis to -1..1 also changes the saved value, so edited directions never
		// exceed one unit per axis.
		if(shootDirection.x > 1.0F)
			shootDirection = new Vector2(1.0F, shootDirection.y);
		if(shootDirection.x < -1.0F)
			shootDirection = new Vector2(-1.0F, shootDirection.y);
		
		if(shootDirection.y > 1.0F)
			shootDirection = new Vector2(shootDirection.x, 1.0F);
		if(shootDirection.y < -1.0F)
			shootDirection = new Vector2(shootDirection.x, -1.0F);
		
		Gizmos.DrawLine (gameObject.transform.position, gameObject.transform.position + new Vector3(shootDirection.x, shootDirection.y, 0.0F));
		
		// Show the direction in which we are knocked back
		Gizmos.color = Color.yellow;
		if(knockBack.x > 1.0F)
			knockBack = new Vector2(1.0F, knockBack.y);
		if(knockBack.x < -1.0F)
			knockBack = new Vector2(-1.0F, knockBack.y);
		
		if(knockBack.y > 1.0F)
			knockBack = new Vector2(knockBack.x, 1.0F);
		if(knockBack.y < -1.0F)
			knockBack = new Vector2(knockBack.x, -1.0F);
		
		Gizmos.DrawLine (gameObject.transform.position, gameObject.transform.position + new Vector3(knockBack.x, knockBack.y, 0.0F));
	}
}
