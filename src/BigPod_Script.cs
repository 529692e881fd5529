/*
 * Runs the plant boss fight, in which the boss sleeps while three pods are fought and StartFight
 * arms the pods to shoot and take damage. SetCanShoot swaps which side can be hurt. Once awake,
 * the boss loops through windup, shot and idle in Update and can take one fireball hit, after
 * which a sad pause puts it back to sleep. PlantDead logs the order in which pods are reported
 * dead, and the killing hit checks that order for an achievement and starts the light explosion.
 */
using UnityEngine;

public class BigPod_Script : MonoBehaviour
{
    #region Needed Links
	
	private Game_Data gameData;
	
	#endregion
	
	#region Boss Attributes
	
	public bool ChallengeMode = false;
	
	public LightExplosion myLight;
	public Podite_Script GreenPlant;
	public Podite_Script WhitePlant;
	public Podite_Script RedPlant;
	public PackedSprite mySprite;
	public GameObject TheBullet;
	public ParticleSystem deathParticles;
	
	public float animSpeed = 0.5f;
	public float ShootSpeed = 5f;
	public Vector2 shootDirection = new Vector2(1, 1);
	
	private float sadTimer = 0f;
	private float ShootTimer;
	private float IdleTimer = 0f;
	
	private bool initialStart = false;
	
	public Life_Point_Collection myHearts;
	private bool canShoot = false;
	
	/// <summary>
	/// Each slot stays empty until PlantDead fills it with the colour if the expected pod died in
	/// that place, or with "Nothing" otherwise.
	/// </summary>
	private string firstPlantDead = "";
	private string secondPlantDead = "";
	private string thirdPlantDead = "";
	
	public string firstShotStory;
	public string deadBossStory;
	
	#endregion
	
	#region Unity Default Methods
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
    void Start()
    {
		// Unity runs OnEnable before Start, so the first OnEnable only sets initialStart, and this
		// call is the one that runs Reset; every later re-enable resets as well.
		OnEnable();
    }
	
	void Reset()
	{
		// Puts the boss back to sleep with a full windup before its first shot, and keeps the
		// bullet template inactive so that only clones from Shoot appear.
		ShootTimer = animSpeed;
		IdleTimer = 0f;
		
		TheBullet.SetActive(false);
		ShootTimer = animSpeed;
		canShoot = false;
		sadTimer = 0;
		// A retried fight judges the minions' order afresh.
		firstPlantDead = "";
		secondPlantDead = "";
		thirdPlantDead = "";
		myHearts.Reset();
		myHearts.gameObject.SetActive(false);
		mySprite.PlayAnim("Sleep");
		myLight.gameObject.SetActive(false);
	}
	
    void OnEnable()
    {
		if(initialStart == false)
		{
			initialStart = true;
			return;
		}
		Reset();
    }
	
	#endregion

	#region Boss Class Methods

	void Shoot()
	{
		// Clones the template at its own transform. With the default shootDirection (1,1) and
		// ShootSpeed 5, the velocity is (5,5).
		GameObject tempBullet = Instantiate(TheBullet, TheBullet.transform.position, TheBullet.transform.rotation);
		tempBullet.SetActive(true);
		tempBullet.GetComponent<Exploding_EnemyBullet>().SetVelocity(shootDirection * ShootSpeed);
		tempBullet.transform.parent = gameObject.transform;
		tempBullet.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		tempBullet.GetComponent<MeshRenderer>().material.color = new Color32(255, 255, 0, 255);
		// Starts the post-shot pause that Update counts down.
		IdleTimer = animSpeed * 2f;
		
		if(gameData.inChallengeMode == false)
		{
			gameData.textFactory.DisplayText(firstShotStory);
		}
	}

    void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			if(collider.gameObject.GetComponent<Fireball_Script>().destroyFireball == true)
			{
				return;
			}
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			
			// Hits land only while the boss is awake and past its windup. Turning the collider off
			// allows one hit per awakening, since only SetCanShoot(true) turns it back on.
			if(canShoot == true && ShootTimer <= 0)
			{
				GetComponent<Collider>().enabled = false;
				myHearts.MinusHealth();
				mySprite.PlayAnim("Sad");
				sadTimer = animSpeed;
				
				deathParticles.Play();
				
				if(myHearts.IsDead())
				{
					gameData.dontSave = true;
					gameData.FreezePlayer(true);
					myLight.gameObject.SetActive(true);
					myLight.exploding = true;
					
					if(gameData.inChallengeMode == false)
					{
						gameData.DataRecord("NormalPlant_Killed");
					
						gameData.textFactory.DisplayText(deadBossStory);
					
						gameData.SaveFile().SetPlantBossDead();
					}
					else
					{
						myLight.NextLocation("ROOM_A23_SLIMEBOSSFIGHT", "ChallengeStart");
					}
					
					// Only the exact order Green, Red, White qualifies.
					if(firstPlantDead == "Green"
						&& secondPlantDead == "Red"
						&& thirdPlantDead == "White")
					{
						gameData.textFactory.ClearAfterCurrent();
						
						if(AchievementManager.HasAchievement(AchID.Achievement_PlantBoss) == false)
						{
							AchievementManager.GetAchievement(AchID.Achievement_PlantBoss);
							gameData.DataRecord("Achievement_PlantBoss");
							gameData.CreatePopup("Defeated the Plant Boss's minions in the order: Green, Red then White! Achievement Unlocked!", "Achievement_PlantBoss");
						}
						else
						{
							gameData.CreatePopup("Defeated the Plant Boss's minions in the order: Green, Red then White!", "Achievement_PlantBoss");
						}
					}
				}
			}
		}
	}

	public void PlantDead(Podite_Script pod)
	{
		// Fills the first empty slot, and calls after the third are ignored. For example, if the
		// white pod dies first, the first slot becomes "Nothing" and the achievement can no longer
		// be met.
		if(firstPlantDead == "")
		{
			if(pod == GreenPlant)
			{
				firstPlantDead = "Green";
			}
			else
			{
				firstPlantDead = "Nothing";
			}
		}
		else if(secondPlantDead == "")
		{
			if(pod == RedPlant)
			{
				secondPlantDead = "Red";
			}
			else
			{
				secondPlantDead = "Nothing";
			}
		}
		else if(thirdPlantDead == "")
		{
			if(pod == WhitePlant)
			{
				thirdPlantDead = "White";
			}
			else
			{
				thirdPlantDead = "Nothing";
			}
		}
	}

    public void StartFight()
    {
		if(gameData.inChallengeMode == true)
		{
			gameData.DataRecord("ChallengePlant_Start");
		}
		else
		{
			gameData.DataRecord("NormalPlant_Start");
		}
		
		if(RedPlant != null)
		{
        	RedPlant.SetCanShoot(true);
			RedPlant.SetCanBeHurt(true);
		}
		
		if(GreenPlant != null)
		{
			GreenPlant.SetCanShoot(true);
			GreenPlant.SetCanBeHurt(true);
		}
		
		if(WhitePlant != null)
		{
			WhitePlant.SetCanShoot(true);
			WhitePlant.SetCanBeHurt(true);
		}
    }
	
	/// <summary>
	/// Waking the boss makes each assigned pod unhurtable, and putting it to sleep makes them
	/// hurtable again. The collider is only switched on here.
	/// </summary>
	public void SetCanShoot(bool canNowShoot)
	{
		if(canNowShoot == true)
		{
			GetComponent<Collider>().enabled = true;
			myHearts.gameObject.SetActive(true);
			mySprite.PlayAnim("Idle");
		}
		else
		{
			myHearts.gameObject.SetActive(false);
			mySprite.PlayAnim("Sleep");
		}
		
		canShoot = canNowShoot;
		
		if(RedPlant != null)
		{
        	RedPlant.SetCanBeHurt(!canNowShoot);
		}
		
		if(GreenPlant != null)
		{
			GreenPlant.SetCanBeHurt(!canNowShoot);
		}
		
		if(WhitePlant != null)
		{
			WhitePlant.SetCanBeHurt(!canNowShoot);
		}
	}

    /// <summary>
    /// Runs one phase per frame, in order of priority: sad pause, windup, idle, shoot. With
    /// animSpeed 0.5, a shot is followed by 1.0 of idle, then 0.5 of windup ending in the Shoot
    /// animation, then the next shot.
    /// </summary>
    void Update()
	{
		if(canShoot == false)
		{
			return;
		}
		
		if(sadTimer > 0)
		{
			sadTimer -= gameData.GetDelta();
			if(sadTimer <= 0)
			{
				SetCanShoot(false);				
			}
			return;
		}
		
		if(ShootTimer > 0)
		{
			ShootTimer -= gameData.GetDelta();
			if(ShootTimer <= 0)
			{
				mySprite.PlayAnim("Shoot");
			}
			return;
		}
		
		if(IdleTimer > 0)
		{
			IdleTimer -= gameData.GetDelta();
			if(IdleTimer <= 0)
			{
				mySprite.PlayAnim("Idle");
				ShootTimer = animSpeed;
			}
			return;
		}
		if(IdleTimer <= 0)
		{
			Shoot();
		}
    }
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Clamps each component to [-1, 1] while drawing, so (3, -0.5) becomes (1, -0.5), and then
		// draws the aim at twice its length.
		if(shootDirection.x > 1)
			shootDirection = new Vector2(1, shootDirection.y);
		
		if(shootDirection.x < -1)
			shootDirection = new Vector2(-1, shootDirection.y);
		
		if(shootDirection.y > 1)
			shootDirection = new Vector2(shootDirection.x, 1);
		
		if(shootDirection.y < -1)
			shootDirection = new Vector2(shootDirection.x, -1);
		
			 Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position + new Vector3(shootDirection.x * 2, shootDirection.y * 2, 0));
	}
	
	#endregion
}
