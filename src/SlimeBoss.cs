/*
 * Runs a slime boss fight. StartFight plays a suck-in animation, and the fight begins once the
 * sprite reaches Rest. After that, each fireball makes the boss sad for sadTimer, then it spits
 * out a batch of slimes and shrinks with each one. Slimes that touch it while not spinning are
 * absorbed and grow it back, which also clears the no-healing achievement flag. SlimeDeath counts
 * down living slimes and removes a heart at set counts; once hearts or slimes run out the boss
 * moves sideways until the player lands on top of it.
 */
using UnityEngine;

public class SlimeBoss : MonoBehaviour {
	private Game_Data gameData;
	
	public LightExplosion myLight;
	
	public Life_Point_Collection myHearts;
	public PackedSprite mySprite;
	private bool fightStarted;
	
	public GameObject[] SlimeEnemy_Prefab;
	public GameObject mouthPos;
	public GameObject slimeCollection;
	
	public Vector3[] slimeShootLocations;
	private Vector3[] constSlimeShootLocations;
	public Vector2 knockBack = new Vector2(0, 1);
	
	public GameObject leftRunPos;
	public GameObject rightRunPos;
	private bool runningRight;
	
	private bool slimeBossDead;
	
	private int lastShot;
	private int enemiesToShoot;
	private float mySadTimer;
	
	private bool shooting;
	
	public bool startSucking;
	
	public ParticleSystem myDeathParticles1;
	public ParticleSystem myDeathParticles2;
	public ParticleSystem myDeathParticles3;
	
	
	/// <summary>
	/// Pose captured in Awake; Update pins the boss to it while its hearts last.
	/// </summary>
	private Quaternion rot;
	private Vector3 pos;
	
	
	private int totalSlimes;
	
	
	private Vector3 mouthPosConst = new Vector3(0, 0, 0);
	private bool clockwiseSwitch = true;
	private float sadTimer = 1.5f;
	/// <summary>
	/// Slimes not yet killed and slimes still held by the boss; challenge mode doubles both.
	/// </summary>
	private int totalSlimesAlive = 30;
	private int totalSlimesInside = 30;
	
	[Multiline(3)]
	public string SlimeBossShot_Text = "SlimeBoss_Shot";

	[Multiline(3)]
	public string SlimeBossNoSlimesLeft_Text = "SlimeBoss_AlmostDead";
			
	[Multiline(3)]
	public string SlimeBossKilled_Text = "SlimeBoss_Dead";

	/// <summary>
	/// Cleared the first time a slime is absorbed and read on death to decide the achievement
	/// popup.
	/// </summary>
	private bool achievement_Complete = true;
	
	private void Awake(){
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		rot = transform.rotation;
		pos = transform.position;
		
		if(gameData.inChallengeMode){
			totalSlimesInside *= 2;
			totalSlimesAlive *= 2;
		}
	}
	
	// Use this for initialization
	void Start () {
		mouthPosConst = mouthPos.transform.position;
		myHearts.Hide();
		
		// The collider stays off until StartFight.
		GetComponent<Collider>().enabled = false;
	}
	private void OnEnable(){
		myHearts.Reset();
		fightStarted = false;
		
		myLight.gameObject.SetActive(false);
	}
	public void StartFight(){
		
		if(gameData.inChallengeMode){
			gameData.DataRecord("ChallengeSlime_Start");
		} else {
			gameData.DataRecord("NormalSlime_Start");
		}
		startSucking = true;
		GetComponent<Collider>().enabled = true;
		mySprite.PlayAnim("StartSuck");
	}
	
	public void SlimeDeath(){
		totalSlimesAlive--;
		
		// Hearts drop at 20, 10 and 0 slimes left in normal mode (starting at 30) and at 40, 20
		// and 0 in challenge mode (starting at 60).
		if(totalSlimesAlive == 20 && !gameData.inChallengeMode){
			myHearts.MinusHealth();
		} else if(totalSlimesAlive == 40 && gameData.inChallengeMode){
			myHearts.MinusHealth();
		} else if(totalSlimesAlive == 10 && !gameData.inChallengeMode){
			myHearts.MinusHealth();
		} else if(totalSlimesAlive == 20 && gameData.inChallengeMode){
			myHearts.MinusHealth();
		} else if(totalSlimesAlive == 0){
			myHearts.MinusHealth();
			mySprite.PlayAnim("Sad");
			if(!gameData.inChallengeMode){
				gameData.textFactory.DisplayText(SlimeBossNoSlimesLeft_Text);
			}
		}
	}
	
	public void SpitOutEnemy(){
		if(totalSlimesAlive <= 0){ return;}
		totalSlimes++;
		// The counter only suffixes clone names and wraps back to 1 past 10000.
		if(totalSlimes > 10000){totalSlimes = 1;}
		gameData.DetectOutsideBounds = false;
		int randomSlimeType;
		GameObject go = null;
		// Random.Range(0,30) yields 0–29. Normal mode picks prefab 2 for 0–7, prefab 1 for 8–15
		// and prefab 0 otherwise (8, 8 and 14 in 30); challenge mode picks prefab 1 for 0–8 and
		// prefab 2 otherwise (9 and 21 in 30).
		randomSlimeType = Random.Range(0, 30);
		
		if(!gameData.inChallengeMode){
			if(randomSlimeType < 8){
				go = Instantiate(SlimeEnemy_Prefab[2], mouthPos.transform.position, gameObject.transform.rotation);
			} else if(randomSlimeType < 16){
				go = Instantiate(SlimeEnemy_Prefab[1], mouthPos.transform.position, gameObject.transform.rotation);
			} else {
				go = Instantiate(SlimeEnemy_Prefab[0], mouthPos.transform.position, gameObject.transform.rotation);
			}
		} else {
			if(randomSlimeType < 9){
				go = Instantiate(SlimeEnemy_Prefab[1], mouthPos.transform.position, gameObject.transform.rotation);
			} else {
				go = Instantiate(SlimeEnemy_Prefab[2], mouthPos.transform.position, gameObject.transform.rotation);
			}
		}
		
		
		
	
		
		go.name = go.name + totalSlimes;
		int spot = lastShot;
		// Picks a landing spot different from the last one, where there is more than one.
		while(spot == lastShot && slimeShootLocations.Length > 1){
			spot = Random.Range(0, slimeShootLocations.Length);
		}
		lastShot = spot;
		
		go.transform.parent = slimeCollection.transform;
		// Each slime spins toward its landing offset added to the mouth position cached in Start.
		go.GetComponent<Slime_Patrol_Script>().SetDirectionToSpin(mouthPosConst + slimeShootLocations[spot]);
		go.GetComponent<Slime_Patrol_Script>().SetSpinning();
		
		// Slimes with White_Slime_Fall always get clockwise; the others take clockwiseSwitch,
		// which challenge mode forces to false first.
		if(go.GetComponent("White_Slime_Fall") != null){
			go.GetComponent<Slime_Patrol_Script>().SetClockwise(true);
		} else {
			if(gameData.inChallengeMode){
				clockwiseSwitch = false;
			}
			go.GetComponent<Slime_Patrol_Script>().SetClockwise(clockwiseSwitch);
		}
		
		
		go.GetComponent<Slime_Patrol_Script>().SetBoss(this);
		
		// After true the next value is false; after false, each spawn has a 1 in 3 chance
		// (Random.Range(0,3)==2) of switching back to true.
		if(!clockwiseSwitch){
			if(Random.Range(0, 3) == 2){
				clockwiseSwitch = true;
			}
		} else {
			clockwiseSwitch = false;
		}
		
		// Each spit shrinks the boss by 0.03 scale and 0.09 collider radius (half in challenge
		// mode), and absorbing a slime adds exactly that back; 10 spits remove 0.3 scale.
		if(gameData.inChallengeMode){
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.015f, gameObject.transform.localScale.y - 0.015f, gameObject.transform.localScale.z);
		} else {
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x - 0.03f, gameObject.transform.localScale.y - 0.03f, gameObject.transform.localScale.z);
		}
		
		
		totalSlimesInside--;
		if(gameData.inChallengeMode){
			gameObject.GetComponent<SphereCollider>().radius -= 0.045f;
		} else {
			gameObject.GetComponent<SphereCollider>().radius -= 0.09f;
		}
	}
	
	void OnTriggerEnter(Collider collider){
		
		// Once beaten, triggers only turn the boss at the run markers: the left marker sends it
		// right and the right one sends it left, each setting the sign of its x scale.
		if(myHearts.IsDead() || totalSlimesAlive == 0){
			if(collider.gameObject == leftRunPos){
				gameObject.transform.localScale =  new Vector3(-Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
				runningRight = true;
			} else if(collider.gameObject == rightRunPos){
				gameObject.transform.localScale =  new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
				runningRight = false;
			}
			return;
		}
		// Fireballs are ignored during the suck-in; afterwards they are always destroyed but only
		// start a sad spell when none is running and the boss isn't shooting.
		if(startSucking){ return;}
		if(collider.gameObject.tag == "Fireball"){
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			if(mySadTimer <= 0 && !shooting){
				mySadTimer = sadTimer;
				mySprite.PlayAnim("Sad");
			}
		}
	}
	
	void OnCollisionEnter(Collision collision){
		if(myHearts.IsDead()){
			if(collision.gameObject.tag == "Player"){
				// A stomp counts when the player's y minus half its y scale is above the boss's
				// centre.
				if(collision.gameObject.transform.position.y - collision.gameObject.transform.localScale.y/2 > gameObject.transform.position.y){
					gameObject.GetComponent<Collider>().enabled = false;
					mySprite.Hide(true);
					
					myDeathParticles1.Play();
					myDeathParticles2.Play();
					myDeathParticles3.Play();
					myLight.gameObject.SetActive(true);
					
					myLight.exploding = true;
					
					// Normal mode records and saves the kill, while challenge mode sends the light
					// toward the next room.
					if(!gameData.inChallengeMode){
						gameData.DataRecord("NormalSlime_Killed");
						gameData.textFactory.DisplayText(SlimeBossKilled_Text);
						gameData.SaveFile().SetSlimeBossDead();
					} else {
						myLight.NextLocation("ROOM_A26_BOSSROOM_SPIDER", "ChallengeStart");
					}
					// The popup shows only if no slime was ever absorbed.
					if(achievement_Complete){
						gameData.textFactory.ClearAfterCurrent();
						if(!AchievementManager.HasAchievement(AchID.Achievement_SlimeBoss)){
							AchievementManager.GetAchievement(AchID.Achievement_SlimeBoss);
							gameData.DataRecord("Achievement_SlimeBoss");
							gameData.CreatePopup("Defeated the Slime Boss without him healing!\nAchievement Unlocked!", "Achievement_SlimeBoss");
						} else {
							gameData.CreatePopup("Defeated the Slime Boss without him healing!", "Achievement_SlimeBoss");
						}
					}
				}
			}
			return;
		}
		if(collision.gameObject.tag == "Enemy"){
			
			// Slimes still spinning through the air aren't absorbed.
			if(collision.gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning()){ return;}
			achievement_Complete = false;
			totalSlimesInside++;
			Destroy(collision.gameObject);
			
			if(gameData.inChallengeMode){
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + 0.015f, gameObject.transform.localScale.y + 0.015f, gameObject.transform.localScale.z);
			} else {
				gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x + 0.03f, gameObject.transform.localScale.y + 0.03f, gameObject.transform.localScale.z);
			}
			
			if(gameData.inChallengeMode){
				gameObject.GetComponent<SphereCollider>().radius += 0.045f;
			} else {
				gameObject.GetComponent<SphereCollider>().radius += 0.09f;
			}
			
		} else if(collision.gameObject.tag == "Player") {
			collision.gameObject.GetComponent<Rigidbody>().velocity = knockBack * 15;
		}
	}
	
	void Update () {
	
		// While alive, the boss is reset to its Awake pose every frame, undoing any movement.
		if(!myHearts.IsDead()){
			transform.position = pos;
			transform.rotation = rot;
		}
		if(slimeBossDead){ return;}
		
		// Beaten or out of slimes, it moves sideways by GetDelta each frame in the direction
		// runningRight sets.
		if(myHearts.IsDead() || totalSlimesAlive <= 0){
			if(runningRight){
				gameObject.transform.position += new Vector3(1.0f * gameData.GetDelta(), 0, 0);
			} else {
				gameObject.transform.position -= new Vector3(1.0f * gameData.GetDelta(), 0, 0);
			}
			return;
		}
		
		if(startSucking){
			// The suck-in ends when the sprite's current animation is Rest.
			if(mySprite.GetCurAnim().name == "Rest"){
				startSucking = false;
				fightStarted = true;
				shooting = false;
			}
			return;
		}
		if(!fightStarted){ return;}
		
		// When the sad spell expires, a batch of 10 slimes (20 in challenge mode) is set up,
		// capped at those still inside; with 6 inside the batch is 6.
		if(mySadTimer > 0){
			mySadTimer -= gameData.GetDelta();
			if(mySadTimer <= 0){
				mySprite.PlayAnim("Shoot");
				shooting = true;
				if(gameData.inChallengeMode){
					enemiesToShoot = 20;
				} else {
					enemiesToShoot = 10;
				}
				if(enemiesToShoot > totalSlimesInside){ enemiesToShoot = totalSlimesInside;}
			} else {
				return;
			}
		}
		
		// Spits one slime on each frame the sprite isn't animating until the batch is empty, then
		// shows the text outside challenge mode and rests.
		if(shooting && !mySprite.IsAnimating()){
			if(enemiesToShoot == 0){
				if(!gameData.inChallengeMode){
					gameData.textFactory.DisplayText(SlimeBossShot_Text);
				}
				
				shooting = false;
				mySprite.PlayAnim("Rest");
				return;
			}
			
			SpitOutEnemy();
			enemiesToShoot -= 1;
			return;
		}
		
		
		
	}
	
	private void OnDrawGizmos(){

		Gizmos.color = Color.yellow;
		
		for(int i = 0; i < slimeShootLocations.Length; i++){
			// Until Start caches the mouth position, the markers follow the live mouth object.
			if(mouthPosConst == new Vector3(0, 0, 0)){
				Gizmos.DrawSphere(mouthPos.transform.position + slimeShootLocations[i], .25f);
			} else {
				Gizmos.DrawSphere(mouthPosConst + slimeShootLocations[i], .25f);
			}
		}
		
		// This is the same per-component clamp; the line drawn is three times the vector, while
		// actual knockback is fifteen times it.
		if(knockBack.x > 1){ knockBack = new Vector2(1, knockBack.y); }
		if(knockBack.x < -1){ knockBack = new Vector2(-1, knockBack.y); }
		if(knockBack.y > 1){ knockBack = new Vector2(knockBack.x, 1); }
		if(knockBack.y < -1){ knockBack = new Vector2(knockBack.x, -1); }
		
		Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position + new Vector3(knockBack.x, knockBack.y, 0f) * 3);
	}
}
