/*
 * Starts the jelly boss. The trigger bobs in place until the player touches it, then freezes the
 * player and pulls the four jellies into its centre. Once all four have arrived the light
 * explosion plays, and after it deactivates itself Update sends the jellies to their boss
 * positions, shows the boss collection and destroys this trigger and the invisible floor.
 */
using UnityEngine;

public class JellyBossTrigger : MonoBehaviour
{
	private Game_Data gameData;
	private Vector3 startingPoint;
	
	public GameObject mySprite;
	public Color particleColor = Color.red;
	private Color lastParticleColor = Color.red;
	public ParticleSystem particleIdle;
	
	public JellyBounce redJelly;
	public JellyBounce blueJelly;
	public JellyBounce greenJelly;
	public JellyBounce whiteJelly;
	
	private bool goingUp = true;
	
	public GameObject jellyBossTriggerCollection;
	
	//BOSS STUFF__________________________________________________
	
	public JellyBossExplosionTrigger redBossJelly;
	public JellyBossExplosionTrigger blueBossJelly;
	public JellyBossExplosionTrigger greenBossJelly;
	public JellyBossExplosionTrigger whiteBossJelly;
	public JellyBoss_LightExplosion lightExplosion;
	
	public GameObject jellyBosscollection;
	public GameObject invisibleFloor;
	private bool moving = true;
	
	public string BossStarted_Text = "JellyBoss_Started";
	private int jellyCount;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Start()
	{
		startingPoint = gameObject.transform.position;
		particleIdle.startColor = particleColor;
	}
	
	void OnEnable()
	{
		lightExplosion.gameObject.SetActive(false);
		jellyBossTriggerCollection.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Runs only after the fourth jelly has arrived and the explosion has finished. Destroying
		// this object stops any further checks.
		if(moving == false && jellyCount == 4 && lightExplosion.gameObject.activeSelf == false)
		{
			jellyBossTriggerCollection.SetActive(true);
			
			blueJelly.MoveToPosition(blueBossJelly.transform.position, 3);
			greenJelly.MoveToPosition(greenBossJelly.transform.position, 3);
			whiteJelly.MoveToPosition(whiteBossJelly.transform.position, 3);
			redJelly.MoveToPosition(redBossJelly.transform.position, 3);
			
			blueJelly.GetComponent<Collider>().enabled = true;
			greenJelly.GetComponent<Collider>().enabled = true;
			whiteJelly.GetComponent<Collider>().enabled = true;
			redJelly.GetComponent<Collider>().enabled = true;
			
			Destroy(gameObject);
			Destroy(invisibleFloor);
			
		}
		
		if(moving == false)
			return;
		
		if(goingUp == true)
		{
			// Bobs at 0.125 units per delta between the start height and 0.25 above it.
			transform.Translate(new Vector3(0, (0.25f/2) * gameData.GetDelta(), 0));
		
			if(transform.position.y > startingPoint.y + 0.25f)
			{
				goingUp = false;
			}
		}
		else
		{
			transform.Translate(new Vector3(0, -(0.25f/2) * gameData.GetDelta(), 0));
		
			if(transform.position.y < startingPoint.y)
			{
				goingUp = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			///////BOSS START UP_________________________
			if(gameData.inChallengeMode == false)
			{
				gameData.textFactory.DisplayText(BossStarted_Text);
			}
			
			// Keeps the player's vertical speed but removes horizontal motion.
			float prevY = gameData.thePlayer.GetComponent<Rigidbody>().velocity.y;
			gameData.FreezePlayer(true);
			gameData.thePlayer.dropDown = true;
			gameData.thePlayer.GetComponent<Rigidbody>().velocity = new Vector3(0, prevY, 0);
			moving = false;
			gameData.DetectOutsideBounds = false;
			// Shrinking the sphere to a point at its centre means a jelly registers only when it
			// reaches the spot it was sent to.
			GetComponent<SphereCollider>().center = Vector3.zero;
			GetComponent<SphereCollider>().radius = 0.0005f;
			
			blueJelly.MoveToPosition(gameObject.transform.position, 1);
			greenJelly.MoveToPosition(gameObject.transform.position, 1);
			whiteJelly.MoveToPosition(gameObject.transform.position, 1);
			redJelly.MoveToPosition(gameObject.transform.position, 1);
		}
		else if(collider.gameObject.GetComponent("JellyBounce") as JellyBounce != null && moving == false)
		{
			// Counts each jelly that arrives after the player's touch, then parks it with its
			// collider off so that it is counted only once.
			jellyCount++;
			collider.gameObject.GetComponent<JellyBounce>().AllowedToMove(false);
			collider.enabled = false;
			if(jellyCount == 4)
			{
				lightExplosion.gameObject.SetActive(true);
				lightExplosion.exploding = true;
			}
		}
		
	}
	
	void OnDrawGizmos()
	{
		// Copies inspector colour changes to the idle particles while editing.
		if(lastParticleColor != particleColor)
		{
			lastParticleColor = particleColor;
			particleIdle.startColor = particleColor;
		}
	}
}
