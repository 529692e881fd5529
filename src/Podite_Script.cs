/*
 * Drives a plant turret tied to a boss pod. While awake it turns toward the player and fires
 * clones of a template bullet on a timer; while asleep it turns toward a fixed sleep direction.
 * canShoot gates aiming, shooting, knockback and damage, and SetCanBeHurt and SetCanShoot toggle
 * it along with the hearts display. When fireball hits empty its hearts, it lets the boss pod
 * shoot, reports its death and goes back to sleep. Each enable after the first resets the timers,
 * rotation and health.
 */
using UnityEngine;

public class Podite_Script : MonoBehaviour {
	private Game_Data gameData;
	public float angleModifier;
	private float lastRotate;
	public float speed = 100;
	public BigPod_Script bossPod;
	
	public PackedSprite mySprite;
	public float animSpeed = 0.5f;
	
	public GameObject TheBullet;
	public float ShootSpeed = 5;
	public float initialDelay;
	private float myDelay;
	private float ShootTimer;
	public float shootMultiplier = 1.5f;
	private bool initialStart;
	private bool canShoot = true;

	public Life_Point_Collection myHearts;
	public bool revereseKnockbackX;
	public Vector2 sleepTarget = new Vector2(0, 0);
	public Vector2 knockBack = new Vector2(0, 1f);
	public ParticleSystem deathParticles;
	private bool plantCanBeHurt;
	
	public bool isWhite;
	
	private void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	private void Start(){
		
		// Challenge mode divides the wind-up and the turn-rate cap by 1.5 and multiplies bullet
		// speed by 1.5; for example, speed 100 becomes about 66.7 degrees per frame.
		if(gameData.inChallengeMode){
			animSpeed /= 1.5f;
			ShootSpeed *= 1.5f;
			speed /= 1.5f;
		}
		
		// Unity calls OnEnable before Start, and that first call only sets initialStart, so this
		// manual call is what runs Reset on the first spawn.
		OnEnable();
	}
	private void Reset(){
		myDelay = initialDelay;
		ShootTimer = animSpeed;
		TheBullet.SetActive(false);
		ShootTimer = animSpeed;
		canShoot = true;
		
		// Faces away from the sleepTarget offset by taking Atan2 of the negated offset in degrees
		// plus angleModifier; sleepTarget (0,1) gives -90 + angleModifier.
		float angleX = -sleepTarget.x;
		float angleY = -sleepTarget.y;
		
		float angle = Mathf.Atan2(angleY, angleX);
		float theTurn = (angle * 180 / Mathf.PI) + angleModifier;
		gameObject.transform.eulerAngles = new Vector3(0, 0, theTurn);
		lastRotate = theTurn;
		
		myHearts.Reset();
		// Ends asleep, with the collider on, hearts hidden and the Sleep animation playing.
		SetCanShoot(false);
	}
	
	private void OnEnable(){
		if(!initialStart){
			initialStart = true;
			return;
		}
		Reset();
	}
	private void Shoot(){
		// TheBullet is an inactive template; each shot clones it at the template's position and
		// parents the clone beside this plant.
		GameObject BulletTemp = Instantiate(TheBullet,TheBullet.transform.position, TheBullet.transform.rotation);
		BulletTemp.SetActive(true);
		BulletTemp.transform.parent = gameObject.transform.parent;
		BulletTemp.transform.position = TheBullet.transform.position;
		
		Vector3 target = gameData.thePlayer.transform.position - gameObject.transform.position;
		target.Normalize(); target.z = 0;
		// The bullet's component decides its colour and whether knockBack is passed on.
		if(BulletTemp.GetComponent("GreenPlant_EnemyBullet") != null){
			BulletTemp.GetComponent<MeshRenderer>().material.color = Color.green;
			BulletTemp.GetComponent<GreenPlant_EnemyBullet>().SetVelocity(target * ShootSpeed, knockBack);
		} else if ( BulletTemp.GetComponent("Exploding_EnemyBullet") != null){
			if(isWhite){
				BulletTemp.GetComponent<MeshRenderer>().material.color = Color.white;
			} else {
				BulletTemp.GetComponent<MeshRenderer>().material.color = Color.red;
			}
			BulletTemp.GetComponent<Exploding_EnemyBullet>().SetVelocity(target * ShootSpeed);
		}
	}
	private void OnCollisionEnter(Collision collision){
		if(collision.gameObject.tag == "Player"){
			if(!canShoot){ return;}
			if(revereseKnockbackX){
				// With revereseKnockbackX, a contact left of the player's centre flips the x
				// component; knockBack (0.5,1) then sends the player at (-5,10).
				if(collision.contacts[0].point.x < collision.gameObject.transform.position.x){
					collision.gameObject.GetComponent<Rigidbody>().velocity = new Vector2(-knockBack.x * 10, knockBack.y * 10);
				} else {
					collision.gameObject.GetComponent<Rigidbody>().velocity = knockBack * 10;
				}
			} else {
				collision.gameObject.GetComponent<Rigidbody>().velocity = knockBack * 10;
			}
		}
	}
	
	private void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag == "Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			// The fireball is consumed even while asleep, but a sleeping plant shows no particles
			// and takes no damage; an awake one is only hurt while plantCanBeHurt is set.
			if(!canShoot){ return;}
			
			deathParticles.Clear();
			deathParticles.Play();
			
			if(plantCanBeHurt){
				myHearts.MinusHealth();
				if(myHearts.IsDead()){
					bossPod.SetCanShoot(true);
					bossPod.PlantDead(this);
					SetCanShoot(false);
				}
			}
		}
	}
	
	public void SetCanBeHurt(bool canBeHurt){
		// A plant already at zero health ignores this, so its hearts aren't refilled.
		if(myHearts.GetHealth() == 0){
			return;
		}
		plantCanBeHurt = canBeHurt;
		if(!canBeHurt){
			myHearts.Hide();
		} else {
			myHearts.Reset();
			myHearts.Show();
		}
		// Outside the boss pod's challenge mode, being hurtable and being awake are set together.
		if(!bossPod.ChallengeMode){
			SetCanShoot(canBeHurt);
		}
	}
	public void SetCanShoot(bool canStillShoot){
		// The BoxCollider, if present, is enabled only while asleep.
		if(gameObject.GetComponent("BoxCollider") != null){
			gameObject.GetComponent<BoxCollider>().enabled = !canStillShoot;
		}
		
		canShoot = canStillShoot;
		if(!canStillShoot){
			myHearts.Hide();
			mySprite.PlayAnim("Sleep");
		} else {
			myHearts.Show();
			// A dead plant shows its hearts but keeps its current animation and zero health.
			if(!myHearts.IsDead()){
				myHearts.Reset();
				mySprite.PlayAnim("Idle");
			}
			
		}
	}
	
	private void Update(){
		if(!canShoot){
			myHearts.Hide();
		}
		
		float theAng = 0;
		if(canShoot){
			float angleX = transform.position.x - gameData.thePlayer.transform.position.x;
			float angleY = transform.position.y - gameData.thePlayer.transform.position.y;
		
			float angle = Mathf.Atan2(angleY, angleX);
			theAng = (angle * 180 / Mathf.PI) + angleModifier;
		}else {
			float angleX = -sleepTarget.x;
			float angleY = -sleepTarget.y;
		
			float angle = Mathf.Atan2(angleY, angleX);
			theAng = (angle * 180 / Mathf.PI) + angleModifier;
		}
		
		// Caps each frame's turn at speed degrees; a gap of 180 or more, such as Atan2 wrapping
		// from 179 to -179, is taken at once instead of clamped.
		if(Mathf.Abs(theAng - lastRotate) < 180){
			if(theAng > lastRotate + speed){
				theAng = lastRotate + speed;
			}
			if(theAng < lastRotate - speed){
				theAng = lastRotate - speed;
			}
		}
		
		lastRotate = theAng;
		gameObject.transform.eulerAngles = new Vector3(0, 0, theAng);
		if(!canShoot){
			return;
		}
		
		// initialDelay is counted down once after each Reset before any shooting.
		if(myDelay > 0){
			myDelay -= gameData.GetDelta();
			return;
		}
		// ShootTimer is the wind-up: when it crosses zero the Shoot animation starts and the
		// bullet fires on the next frame, then the timer restarts at animSpeed*shootMultiplier,
		// e.g. 0.5*1.5 = 0.75.
		if(ShootTimer > 0){
			ShootTimer -= gameData.GetDelta();
			if(ShootTimer <= 0){
				mySprite.PlayAnim("Shoot"); 
			}
			return;
		}
		Shoot();
		ShootTimer = animSpeed * shootMultiplier;
	}
	
	private void OnDrawGizmos(){

		Gizmos.color = Color.yellow;
		var tempPos = gameObject.transform.position;
		tempPos.x += sleepTarget.x;
		tempPos.y += sleepTarget.y;
		
		Gizmos.DrawLine(new Vector3(tempPos.x - .25f, tempPos.y - .25f, 0),
						new Vector3(tempPos.x + .25f, tempPos.y + .25f, 0));
		Gizmos.DrawLine(new Vector3(tempPos.x + .25f, tempPos.y - .25f, 0),
						new Vector3(tempPos.x - .25f, tempPos.y + .25f, 0));
						
		Gizmos.color = Color.yellow;
		// Clamps each knockBack component to [-1,1] while editing, so knockback speed stays within
		// 10 per axis.
		if(knockBack.x > 1){ knockBack = new Vector2(1, knockBack.y); }
		if(knockBack.x < -1){ knockBack = new Vector2(-1, knockBack.y); }
		if(knockBack.y > 1){ knockBack = new Vector2(knockBack.x, 1); }
		if(knockBack.y < -1){ knockBack = new Vector2(knockBack.x, -1); }
		
		Gizmos.DrawLine(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.center + new Vector3(knockBack.x, knockBack.y, 0f));
	}
}
