/*
 * One blob of the final boss. JellyBossCollection starts a volley with SetCanShoot, and Update
 * runs it as a state machine. GOTO_0 fades the particle emission from 1000 to 0 and drops the
 * shoot barrier, WAIT1 fires one bullet per timer period, and WAIT2 pauses. GOTO_1000 then
 * restores the emission and the barrier before reporting back through FinishedShooting. A fireball
 * hit costs a heart and cuts the volley short, and losing the last heart starts a squash animation
 * that ends in JellyFinishedDying.
 */
using UnityEngine;

public class JellyBoss : MonoBehaviour {

	public enum SHOOTPROCESS {GOTO_0, WAIT1,WAIT2, GOTO_1000, DONE};

	private Game_Data gameData;
	public ParticleSystem myParticleSystem = null;

	public float ShootSpeed = 2;
	public ParticleSystem fallingParticles;
	public GameObject theBullet;
	
	public JellyBossCollection jellyBossCollection;
	public PackedSprite mySprite;
	
	public Life_Point_Collection myHearts;
	
	public bool shooting = false;
	private SHOOTPROCESS shootProcess;
	/// <summary>
	/// Seconds between shots in WAIT1; WAIT2 waits twice this.
	/// </summary>
	private float particleToShootTimer = 1.00f;
	private float myParticleToShootTimer = 1.00f;
    /// <summary>
    /// currentNumberOfBullets counts down as shots fire, while totalBullets keeps the volley size
    /// so Shoot can tell which shot of the volley it is firing.
    /// </summary>
    private int currentNumberOfBullets = 1;
    private int totalBullets = 1;

    public GameObject myShootBarrier;
	
	bool isDead = false;
	bool turnOff = false;
	bool shootAllBullets = false;
	public bool doesDamage = true;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void OnEnable()
	{
		fallingParticles.Stop();
		
		myParticleSystem.gameObject.SetActive(true);
		theBullet.SetActive(false);
		myHearts.Reset();
	}
	
	public void SetCanShoot(int bullets)
	{
        // In challenge mode every volley has four bullets, whatever the collection asked for.
        if (gameData.inChallengeMode)
        { 
            bullets = 4;
        }

        totalBullets = bullets;
		currentNumberOfBullets = bullets;
		shooting = true;
		
		// Zeroed here, so a fireball hit during the fade sets off the rest of the volley without
		// waiting.
		myParticleToShootTimer = 0;
		shootProcess = SHOOTPROCESS.GOTO_0;
		// Emission starts at full strength, and GOTO_0 fades it from here.
		myParticleSystem.emissionRate = 1000;
	}
	
	void Shoot()
	{
		GameObject newBullet = Instantiate (theBullet, gameObject.transform.position, theBullet.transform.rotation);
		newBullet.SetActive(true);
		// Assigning a parent keeps the world scale, so the next line resets the local scale to the
		// template's.
		newBullet.transform.parent = gameObject.transform.parent.transform;
		newBullet.transform.localScale = theBullet.transform.localScale;
		
		newBullet.GetComponent<Boss_Bullets>().doesDamage = doesDamage;
		
		Vector3 bulletToPlayer = gameData.thePlayer.transform.position - newBullet.transform.position;
		
		// Yellow unless the blob's name picks another color.
		newBullet.GetComponent<MeshRenderer>().material.color = new Color32(255, 255, 0, 255);
		
		if(gameObject.name == "RedBlob")
		{
			newBullet.GetComponent<MeshRenderer>().material.color = Color.red;
		} else if(gameObject.name == "GreenBlob")
		{
			newBullet.GetComponent<MeshRenderer>().material.color = Color.green;
		} else if(gameObject.name == "WhiteBlob")
		{
			newBullet.GetComponent<MeshRenderer>().material.color = Color.white;
		} else if(gameObject.name == "BlueBlob")
		{
			newBullet.GetComponent<MeshRenderer>().material.color = new Color32(19, 132, 255, 255);
		}
		
		// Spreads a volley by aiming some shots at points 1.5 units below or above the player,
		// chosen by volley size and by how many shots are left. With three bullets, the first goes
		// straight at the player, the second below and the third above. With four, the order is
		// straight, below, above, straight. Any other size keeps the straight aim set earlier.
		switch(totalBullets)
		{
			case 1:
				bulletToPlayer = gameData.thePlayer.transform.position - newBullet.transform.position;
				break;
			case 2:
				if(currentNumberOfBullets == 2)
				{
					bulletToPlayer = gameData.thePlayer.transform.position - (newBullet.transform.position) - new Vector3(0,1.5f,0);
				}
				else
				{
					bulletToPlayer = gameData.thePlayer.transform.position - (newBullet.transform.position)  + new Vector3(0,1.5f,0);
				}
				break;
			case 3:
				if(currentNumberOfBullets == 3)
				{
					bulletToPlayer = gameData.thePlayer.transform.position - newBullet.transform.position;
				}
				else if(currentNumberOfBullets == 2)
				{
					bulletToPlayer = gameData.thePlayer.transform.position - (newBullet.transform.position) - new Vector3(0,1.5f,0);
				}
				else
				{
					bulletToPlayer = gameData.thePlayer.transform.position - (newBullet.transform.position)  + new Vector3(0,1.5f,0);
				}
				break;
			case 4:
				if(currentNumberOfBullets == 4 || currentNumberOfBullets == 1)
				{
					bulletToPlayer = gameData.thePlayer.transform.position - newBullet.transform.position;
				}
				else if(currentNumberOfBullets == 3)
				{
					bulletToPlayer = gameData.thePlayer.transform.position - (newBullet.transform.position) - new Vector3(0,1.5f,0);
				}
				else
				{
					bulletToPlayer = gameData.thePlayer.transform.position - (newBullet.transform.position)  + new Vector3(0,1.5f,0);
				}
				break;
		}
		
		// Normalized before z is cleared and then scaled, so shots move at about ShootSpeed in the
		// plane.
		bulletToPlayer.Normalize();
		bulletToPlayer.z = 0;
		
		newBullet.GetComponent<Boss_Bullets>().SetVelocity(bulletToPlayer * ShootSpeed);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(turnOff)
			return ;
		
		// Each frame widens x and shrinks y by 0.5 per unit of delta until y reaches 0.5; from a y
		// scale of 1 that takes one unit of delta time in total. The blob then shrinks its
		// collider, plays "Dead" and reports to the collection, and turnOff stops all further
		// updates.
		if(isDead)
		{
			if(mySprite.transform.localScale.y > 0.5f)
			{
				mySprite.transform.localScale = new Vector3(mySprite.transform.localScale.x + 0.5f * gameData.GetDelta(),mySprite.transform.localScale.y - 0.5f * gameData.GetDelta(),mySprite.transform.localScale.z);
			}
			else
			{
				gameObject.GetComponent<SphereCollider>().radius = 0.25f;
				fallingParticles.emissionRate = 0;
				mySprite.PlayAnim("Dead");
				jellyBossCollection.JellyFinishedDying();
				turnOff = true;
			}
			return ;
		}

        // After a hit, waits out whatever remains of the shot timer and then fires every bullet
        // left in the volley in one frame; after a completed volley the count is already zero, so
        // nothing fires.
        if (shootAllBullets)
        {
            myParticleToShootTimer -= gameData.GetDelta();

            if (myParticleToShootTimer <= 0)
            {
                shootAllBullets = false;

                while (currentNumberOfBullets > 0)
                {
                    Shoot();
                    currentNumberOfBullets--;
                }
            }
        }

        if (shooting)
		{
			if(shootProcess == SHOOTPROCESS.GOTO_0)
			{
				// Emission changes by 1000 per second of Time.deltaTime, so the fade takes about
				// one second, and the barrier drops once the rate passes 250.
				myParticleSystem.emissionRate -= 1000 * Time.deltaTime;
				
				if(myParticleSystem.emissionRate <= 250)
				{
					myShootBarrier.SetActive(false);
				}
				
				if(myParticleSystem.emissionRate <= 0)
				{
					shootProcess = SHOOTPROCESS.WAIT1;
					myParticleToShootTimer = particleToShootTimer;
					myParticleSystem.emissionRate = 0;
				}
			}
			else if(shootProcess == SHOOTPROCESS.WAIT1)
			{
				myParticleToShootTimer -= gameData.GetDelta();
				
				if(myParticleToShootTimer <= 0)
				{
					Shoot();
					currentNumberOfBullets--;
					
					if(currentNumberOfBullets == 0)
					{
						shootProcess = SHOOTPROCESS.WAIT2;
						myParticleToShootTimer = particleToShootTimer * 2;
					}
					else
					{
						myParticleToShootTimer = particleToShootTimer;
					}
				}
			}
			else if(shootProcess == SHOOTPROCESS.WAIT2)
			{
				myParticleToShootTimer -= gameData.GetDelta();
				
				if(myParticleToShootTimer <= 0)
				{
					shootProcess = SHOOTPROCESS.GOTO_1000;
				}
			}
			else if(shootProcess == SHOOTPROCESS.GOTO_1000)
			{
				myParticleSystem.emissionRate += 1000 * Time.deltaTime;
				
				if(myParticleSystem.emissionRate >= 250)
				{
					myShootBarrier.SetActive(true);
				}
				
				if(myParticleSystem.emissionRate >= 1000)
				{
					myParticleSystem.emissionRate = 1000;
					
					shootProcess = SHOOTPROCESS.DONE;
					shooting = false;
					// Passes this blob so the collection can avoid picking it for the next volley.
					jellyBossCollection.FinishedShooting(this);
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{	
			myHearts.MinusHealth();
            Destroy(collider.gameObject);

            myShootBarrier.SetActive(true);
            shootAllBullets = true;

            // A hit jumps straight to restoring the emission and the barrier, which ends the
            // volley early.
            shootProcess = SHOOTPROCESS.GOTO_1000;
			
			if(myHearts.IsDead())
			{
				fallingParticles.gameObject.SetActive(true);
				myHearts.gameObject.SetActive(false);
				myShootBarrier.SetActive(false);
				myParticleSystem.gameObject.SetActive(false);
				// JellyDead takes the blob out of the collection's shooting rotation now, and
				// isDead makes Update play the squash that ends in JellyFinishedDying.
				jellyBossCollection.JellyDead(this);
				fallingParticles.Play();
				isDead = true;
			}
			
		}
	}
	
	void OnDrawGizmos()
	{
	}
}
