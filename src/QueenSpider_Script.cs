/*
 * Runs the spider boss as a cycle of travel, shooting and rest between editor-set offsets from its
 * parent. At each web's attack spot it fires a volley of bullet clones at the player, then moves
 * to that web's idle spot, where the web can be damaged. WebAttacked lowers WebsAlive and starts a
 * sad pause of three bufferTimes, after which Update sends the body to the next attack spot, or to
 * DeathLocation once no webs remain. Update does nothing before FightStarted, then checks the sad
 * timer, idle timer, movement and shooting in that order, returning after the first that is
 * active.
 */
using UnityEngine;

public class QueenSpider_Script : MonoBehaviour
{
	public Vector3 currentPos = new Vector3(0.0f, 0.0f, 0.0f);
	public bool showCurrentPos;
	/// <summary>
	/// Base period in GetDelta units. Shots wait 1× (0.75× in challenge mode, 5.625 at the default
	/// 7.5), and the idle rest and the sad pause each last 3× (22.5).
	/// </summary>
	public float bufferTime = 7.5f;
	
	/// <summary>
	/// Every location is an offset added to the parent's position, and each paired int is the z
	/// Euler angle, in degrees, the body turns to there.
	/// </summary>
	public Vector3 StartingPos;
	public int StartingPosRotation;
	
	
	//SPIDER LOCATIONS
	public Vector3 Web1Attack;
	public int Web1Attack_Rotation;
	
	public Vector3 Web1Idle;
	public int Web1Idle_Rotation;
	
	public Vector3 Web2Attack;
	public int Web2Attack_Rotation;
	
	public Vector3 Web2Idle;
	public int Web2Idle_Rotation;
	
	public Vector3 Web3Attack;
	public int Web3Attack_Rotation;
	
	public Vector3 Web3Idle;
	public int Web3Idle_Rotation;

	public Vector3 DeathLocation;
	public int DeathLocation_Rotation;
	
	//SPIDER DATA
	private Game_Data gameData;
	public LightExplosion myLight;
	public WebTarget_Script Web1;
	public WebTarget_Script Web2;
	public WebTarget_Script Web3;
	public PackedSprite myBody;
	public PackedSprite myHead;
	
	//SHOOTING
	public GameObject TheBullet;
	public float ShootSpeed = 5.0f;
	private float sadTimer;
	private float ShootTimer;
	private float IdleTimer;
	/// <summary>
	/// The first OnEnable only sets this and returns, so Reset is skipped on that call; Start then
	/// calls OnEnable again, which runs Reset.
	/// </summary>
	private bool initialStart;
	/// <summary>
	/// True while heading to or resting at an idle spot. It reverses the turn direction and stops
	/// shooting.
	/// </summary>
	private bool MoveToIdle = true;
	/// <summary>
	/// Selects the stage: 3, 2 and 1 use webs 1, 2 and 3, and 0 means the boss is defeated.
	/// </summary>
	private int WebsAlive = 3;
	/// <summary>
	/// Shots left in the current volley: 5, doubled to 10 in challenge mode.
	/// </summary>
	private int bulletsToShoot;
	
	
	//MOVEMENT
	public float mySpeed = 0.5f;
	public float rotationSpeed = 4.0f;
	
	private Vector3 movementLocation;
	public int movementRotation;
	private bool movingSpider;
	private Vector3 myMovement;
	
	private bool fightStarted;
	
	public string FirstWeb_Text = "SpiderBoss_FirstWeb";
	public string DeadSpider_Text = "SpiderBoss_Dead";
		
	public Vector2 knockBack = new Vector2(0.0f, 1.0f);
	
	void Start()
	{
		OnEnable();
	}
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		
		gameObject.transform.position = gameObject.transform.parent.gameObject.transform.position + Web1Attack;
		gameObject.transform.eulerAngles = new Vector3(0, 0, Web1Attack_Rotation);
	}
	
	void Reset()
	{
		//Reset things!
		ShootTimer = bufferTime;
		IdleTimer = 0;
		WebsAlive = 3;
		
		TheBullet.SetActive(false);
		
		ShootTimer = bufferTime * 2;
		sadTimer = 0;
		movingSpider = false;
		MoveToIdle = false;
		
		myBody.PlayAnim("Idle");
		myHead.PlayAnim("Idle");
		
		myLight.gameObject.SetActive(false);
			
		// ShowHearts also sets each web's active state, so after these calls every web is inactive
		// until FinishedMoving shows its hearts.
		Web1.gameObject.SetActive(true);
		Web1.ShowHearts(false);
		
		Web2.gameObject.SetActive(false);
		Web2.ShowHearts(false);
		
		Web3.gameObject.SetActive(false);
		Web3.ShowHearts(false);

		gameObject.transform.position = gameObject.transform.parent.gameObject.transform.position + StartingPos;
		gameObject.transform.eulerAngles = new Vector3(0, 0, StartingPosRotation);
		
		bulletsToShoot = 5;
		
		if (gameData.inChallengeMode)
		{
			bulletsToShoot *= 2;
		}
		
		// The player's shot count restarts here, so the under-10-bullets check in MoveSpider
		// counts only shots fired since this Reset.
		gameData.thePlayer.bulletsShotThisRoom = 0;
	}
	
	public void FightStarted()
	{
		if (gameData.inChallengeMode)
		{
			gameData.DataRecord("ChallengeSpider_Start");
		} else
		{       
			gameData.DataRecord("NormalSpider_Start");
		}
		
		Reset();
		fightStarted = true;
		MoveSpider();
	}
	
	void OnEnable()
	{
		if (initialStart == false)
		{
			initialStart = true;
			return;
		}
		
		Reset();
	}
	
	void Shoot()
	{
		// Clones the inactive template at the template's position and rotation, then activates the
		// copy and parents it to the spider's parent.
		GameObject myShootingBullet = Instantiate(TheBullet, TheBullet.transform.position, TheBullet.transform.rotation);
		myShootingBullet.SetActive(true);
		
		myShootingBullet.transform.eulerAngles = Vector3.zero;
		myShootingBullet.transform.parent = gameObject.transform.parent.transform;
		
		Vector3 direction = Vector3.zero;
		
		direction.x = gameData.thePlayer.transform.position.x - myShootingBullet.gameObject.transform.position.x;
		// Aims at a point half the player's local y scale above its position; for example, a
		// player scaled 2 tall is aimed 1 unit higher.
		direction.y = (gameData.thePlayer.transform.position.y + gameData.thePlayer.transform.localScale.y*.5f) - myShootingBullet.gameObject.transform.position.y;
		
		myShootingBullet.GetComponent<MeshRenderer>().material.color = new Color32(220, 0, 255, 255);
		
		direction.Normalize();
		direction.z = 0;
		
		myShootingBullet.GetComponent<Exploding_EnemyBullet>().SetVelocity(direction * ShootSpeed);
		
		if (gameData.inChallengeMode)
		{
			ShootTimer = bufferTime * 0.75f;
		} else
		{
			ShootTimer = bufferTime;
		}
		
		bulletsToShoot--;
		
		if (bulletsToShoot == 0)
		{
			MoveToIdle = true;
			
			MoveSpider();
		}
		
	}
	
	void MoveSpider()
	{
		// This text appears on every move to an idle spot outside challenge mode, not only the
		// first.
		if (MoveToIdle)
		{
			if (!gameData.inChallengeMode)
			{
				gameData.textFactory.DisplayText(FirstWeb_Text);
			}
		}
		
		if (Web1.gameObject.activeSelf)
		{
			Web1.ShowHearts(MoveToIdle);
		}
		
		if (Web2.gameObject.activeSelf)
		{
			Web2.ShowHearts(MoveToIdle);
		}
		
		if (Web3.gameObject.activeSelf)
		{
			Web3.ShowHearts(MoveToIdle);
		}
		
		if (WebsAlive == 0)
		{
			myHead.PlayAnim("Sad");
		} else
		{
			myHead.PlayAnim("Idle");
		}
		
		myBody.PlayAnim("Move");
		movingSpider = true;
		
		
		
		if (WebsAlive == 3)
		{
			if (MoveToIdle == false)
			{
				movementRotation = Web1Attack_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web1Attack;
			} else
			{
				movementRotation = Web1Idle_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web1Idle;
			}
			
			
		} else if (WebsAlive == 2)
		{
			if (MoveToIdle == false)
			{
				movementRotation = Web2Attack_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web2Attack;
			} else
			{
				movementRotation = Web2Idle_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web2Idle;
			}
			
			
		} else if (WebsAlive == 1)
		{
			if (MoveToIdle == false)
			{
				movementRotation = Web3Attack_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web3Attack;
			} else
			{
				movementRotation = Web3Idle_Rotation;
				movementLocation = gameObject.transform.parent.gameObject.transform.position + Web3Idle;
			}
		} else if (WebsAlive == 0)
		{
			movementRotation = DeathLocation_Rotation;
			movementLocation = gameObject.transform.parent.gameObject.transform.position + DeathLocation;
			
			// With no webs left the light is switched on and set exploding; in challenge mode the
			// light is also given the next room to load.
			myLight.gameObject.SetActive(true);
			myLight.exploding = true;
			
			
			
			if (!gameData.inChallengeMode)
			{
				gameData.DataRecord("NormalSpider_Killed");
				
				gameData.textFactory.DisplayText(DeadSpider_Text);
				
				gameData.SaveFile().SetSpiderBossDead();
			} else
			{
				myLight.NextLocation("ROOM_A35_JELLYBOSS", "ChallengeStart");
			}
			
			// With 9 or fewer shots the text queue is cleared after the current line and a popup
			// shows on every such win; only the first win also unlocks and records the
			// achievement.
			if (gameData.thePlayer.bulletsShotThisRoom <= 9)
			{
				gameData.textFactory.ClearAfterCurrent();
				
				if (AchievementManager.HasAchievement(AchID.Achievement_SpiderBoss) == false)
				{
					AchievementManager.GetAchievement(AchID.Achievement_SpiderBoss);
					gameData.DataRecord("Achievement_SpiderBoss");
					gameData.CreatePopup("Defeated the Spider Boss using less than 10 bullets!\nAchievement Unlocked!", "Achievement_SpiderBoss");
				} else
				{
					gameData.CreatePopup("Defeated the Spider Boss using less than 10 bullets!", "Achievement_SpiderBoss");
				}
			}
		}
		
		myMovement = movementLocation - gameObject.transform.position;
		myMovement.Normalize();
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Fireball")
		{
			collision.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	public void WebAttacked()
	{
		
		WebsAlive--;
		
		// Zeroing both timers leaves the sad countdown as the only active phase, even though
		// movingSpider is set.
		IdleTimer = 0;
		
		sadTimer = bufferTime * 3;
		myHead.PlayAnim("Sad");
		
		movingSpider = true;
		
		ShootTimer = 0;
	}
	
	void Update()
	{
		if (fightStarted == false)
		{
			return;
		}
		
		if (sadTimer > 0)
		{
			sadTimer -= gameData.GetDelta();
			
			if (sadTimer <= 0)
			{
				// Leaving the sad pause always heads for an attack spot, or for DeathLocation when
				// WebsAlive is 0.
				MoveToIdle = false;
				MoveSpider();
				
				myHead.PlayAnim("Idle");
			}
			
			return;
		}
		
		if (IdleTimer > 0)
		{
			IdleTimer -= gameData.GetDelta();
			
			// The idle rest ends by returning to the same web's attack spot. A web breaking during
			// the rest zeroes IdleTimer and takes the sad path instead.
			if (IdleTimer <= 0)
			{
				MoveToIdle = false;
				myBody.PlayAnim("Move");
				
				MoveSpider();
			}
			
			return;
		}
		
		if (movingSpider)
		{
			bool finishedMoving = false;
			bool finishedRotating = false;
			
			float distFromEnd = Vector3.Distance(gameObject.transform.position, movementLocation);
			
			// The right-hand distance equals one normal step, mySpeed × delta, so the body
			// advances only while it is farther than one step from the target. At speed 0.5 and
			// delta 0.02 it stops within 0.01 of the target and is not snapped onto it.
			if (distFromEnd > Vector3.Distance(movementLocation - (myMovement * mySpeed * gameData.GetDelta()), movementLocation))
			{
				if (WebsAlive == 0)
				{
					gameObject.transform.position += (myMovement * mySpeed * 1.5f * gameData.GetDelta());
				} else
				{
					gameObject.transform.position += (myMovement * mySpeed * gameData.GetDelta());
				}
				
				
				distFromEnd = Vector3.Distance(gameObject.transform.position, movementLocation);
			} else
			{
				finishedMoving = true;
			}
			
			// The angle is truncated to an int and counts as reached within ±rotationSpeed of the
			// target; a target of 90 at speed 4 accepts 86 to 94. Unity reports eulerAngles.z in
			// the 0–360 range.
			if (!(movementRotation + rotationSpeed >= (int)gameObject.transform.eulerAngles.z && movementRotation - rotationSpeed <= (int)gameObject.transform.eulerAngles.z))
			{
				// The body turns in the +z direction toward idle spots and the death spot, and in
				// the −z direction toward attack spots, by rotationSpeed degrees per frame with no
				// delta scaling.
				if (MoveToIdle || WebsAlive == 0)
				{
					gameObject.transform.eulerAngles += new Vector3(0, 0, rotationSpeed);
				} else
				{
					gameObject.transform.eulerAngles -= new Vector3(0, 0, rotationSpeed);
				}
				
				if (movementRotation + rotationSpeed >= (int)gameObject.transform.eulerAngles.z && movementRotation - rotationSpeed <= (int)gameObject.transform.eulerAngles.z)
				{
					gameObject.transform.eulerAngles = new Vector3(0, 0, movementRotation);
				}
			} else
			{
				finishedRotating = true;
			}
			
			if (finishedRotating&& finishedMoving)
			{
				FinishedMoving();
			}
			
			return;
		}
		
		if (MoveToIdle)
		{
			return;
		}
		
		// At the death spot ShootTimer stays 0, because WebAttacked zeroed it and FinishedMoving
		// does not reload it, so the defeated spider never fires.
		if (ShootTimer > 0 && bulletsToShoot > 0)
		{
			ShootTimer -= gameData.GetDelta();
			
			if (ShootTimer <= 0)
			{
				myHead.PlayAnim("Shoot");
				
				Shoot();
			}
			
			return;
		}
		
	}
	
	/// <summary>
	/// On arriving at idle, opens the current web for damage and waits 3 × bufferTime; on arriving
	/// at attack, loads a fresh volley. At the death spot she stays, with nothing to shoot.
	/// </summary>
	void FinishedMoving()
	{
		if (MoveToIdle == true)
		{
			if (WebsAlive == 3)
			{
				Web1.ShowHearts(true);
			} else if (WebsAlive == 2)
			{
				Web2.ShowHearts(true);
			} else if (WebsAlive == 1)
			{
				Web3.ShowHearts(true);
			}
			
			IdleTimer = bufferTime * 3f;
		} else if (WebsAlive > 0)
		{
			ShootTimer = bufferTime;
			
			bulletsToShoot = 5;
			
			if (gameData.inChallengeMode)
			{
				bulletsToShoot *= 2;
			}
		}
		
		movingSpider = false;
		myBody.PlayAnim("Idle");
	}
	
	void OnDrawGizmos()
	{
		if (showCurrentPos)
		{
			// Ticking showCurrentPos in the inspector copies the body's offset from its parent
			// into currentPos once, then clears the tick.
			currentPos = gameObject.transform.position - gameObject.transform.parent.gameObject.transform.position;
			showCurrentPos = false;
		}
		
		
		// Spheres are white for the start, red for attack spots, yellow for idle spots and green
		// for webs. Cyan lines join each attack spot and each web to the matching idle spot, and
		// the cyan sphere marks DeathLocation.
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + StartingPos, 0.5f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web1Attack, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web2Attack, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web3Attack, 0.5f);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web1Idle, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web2Idle, 0.5f);
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + Web3Idle, 0.5f);
		
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(Web1.gameObject.transform.position, 0.5f);
		Gizmos.DrawSphere(Web2.gameObject.transform.position, 0.5f);
		Gizmos.DrawSphere(Web3.gameObject.transform.position, 0.5f);
		
		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web1Attack, gameObject.transform.parent.gameObject.transform.position + Web1Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web1Attack, gameObject.transform.parent.gameObject.transform.position + Web1Idle);
		Gizmos.DrawLine(Web1.gameObject.transform.position, gameObject.transform.parent.gameObject.transform.position + Web1Idle);
		
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web2Attack, gameObject.transform.parent.gameObject.transform.position + Web2Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web2Attack, gameObject.transform.parent.gameObject.transform.position + Web2Idle);
		Gizmos.DrawLine(Web2.gameObject.transform.position, gameObject.transform.parent.gameObject.transform.position + Web2Idle);
		
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web3Attack, gameObject.transform.parent.gameObject.transform.position + Web3Idle);
		Gizmos.DrawLine(gameObject.transform.parent.gameObject.transform.position + Web3Attack, gameObject.transform.parent.gameObject.transform.position + Web3Idle);
		Gizmos.DrawLine(Web3.gameObject.transform.position, gameObject.transform.parent.gameObject.transform.position + Web3Idle);
		
		
		Gizmos.DrawSphere(gameObject.transform.parent.gameObject.transform.position + DeathLocation, 0.5f);
		
		
		//KNOCKBACK
		
		if (knockBack.x > 1)
		{
			// Each component is clamped to −1..1 whenever gizmos draw, so (2, 0.5) is stored as
			// (1, 0.5).
			knockBack = new Vector2(1, knockBack.y);
		}
		
		if (knockBack.x < -1)
		{
			knockBack = new Vector2(-1, knockBack.y);
		}
		
		if (knockBack.y > 1)
		{
			knockBack = new Vector2(knockBack.x, 1);
		}
		
		if (knockBack.y < -1)
		{
			knockBack = new Vector2(knockBack.x, -1);
		}
		
		// The clamped vector is drawn from the body at three times its length.
		Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position + new Vector3(knockBack.x, knockBack.y, 0) * 3);
	}
}
