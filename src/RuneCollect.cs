/*
 * Shows a bobbing rune with a randomly picked texture, colour and rotation, which the player
 * collects into the save file under its parent object's name. Touching it plays the collect
 * particles, records the rune, shows a popup and freezes the player while keeping its fall speed.
 * Runes that can't be picked up only fade, and can be sent to a point with MoveToPointAfterDelay.
 * Update destroys a rune once its particles are done, if it is pickable or destroyable.
 */
using UnityEngine;

public class RuneCollect : MonoBehaviour
{
	#region Variables
	private Game_Data gameData;

	private Vector3 startingPoint;
	public bool canBePickedUp = true;
	
	public GameObject mySprite;
	public ParticleSystem particleIdle;
	public ParticleSystem particleCollect;
	
	[System.Serializable]
	public class RuneType
	{
		public Texture MyTexture;
		public Color myParticleColor;
	}
	public RuneType[] myPossibleRunes;
	
	public string pickupText;
	public string pickupText_20Runes;
	
	bool goingUp = true;
	private float randomWaitTime;
	private float forcedPosTimer;
	private bool phaseOut = false;

	public bool canBeDestroyed = false;

	private Vector3 forcedPos = Vector3.zero;
	#endregion
	
	#region Unity Defaults
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
		
		// Random.Range with ints excludes 60, so the start delay is between 0 and 59/60, counted
		// down by GetDelta, which keeps runes from bobbing in step.
		randomWaitTime = Random.Range(0,60) / 60.0f;
	}
	
	void Start()
	{
		startingPoint = gameObject.transform.position;
		
		// attach the right sprite to me
		RuneType rune = myPossibleRunes[Random.Range(0,myPossibleRunes.Length)];
		particleIdle.startColor = rune.myParticleColor;
		particleCollect.startColor = rune.myParticleColor;
		
		mySprite.GetComponent<Renderer>().material.mainTexture = rune.MyTexture;
		
		// random rotation
		mySprite.transform.eulerAngles = new Vector3(0, 0, Random.Range(0,359) );
		
		// if player already has this spells, destroy self
		if(gameData.SaveFile().HasRune(gameObject.transform.parent.gameObject.name) == true && canBePickedUp == true)
		{
			Destroy(gameObject);
			return;
		}
	}
	
	void OnEnable()
	{
	}

	public void MoveToPointAfterDelay(Vector3 pos, float time)
	{
		forcedPosTimer = time;
		forcedPos = pos;
	}
	
	void Update()
	{
		// do a sprite fade out
		if(phaseOut)
		{
			Color c = mySprite.GetComponent<Renderer>().material.color;
			// Alpha falls by 2 per unit of GetDelta, so a full fade from 1 to 0 takes 0.5; the
			// else branch then fades it back in at the same rate.
			c.a -= 2 * gameData.GetDelta();
			if(c.a <= 0)
				phaseOut = false;
			
			mySprite.GetComponent<Renderer>().material.color = c;
		}
		else
		{
			// sprite faded out completely earlier, didnt look so great, so fading in after
			if(mySprite.GetComponent<Renderer>().material.color.a < 1)
			{
				Color c = mySprite.GetComponent<Renderer>().material.color;
				c.a += 2 * gameData.GetDelta();
				if(c.a >= 1)
					c.a = 1;
				
				mySprite.GetComponent<Renderer>().material.color = c;
			}
		}
		
		if(randomWaitTime > 0)
		{
			randomWaitTime -= gameData.GetDelta();
			// Picked anew on each waiting frame, so the bob starts up or down at random.
			goingUp = Random.Range(0,10) < 5;
			return;
		}
		
		if(particleIdle.isPlaying == false)
		{
			// to hide in enemies, so my parent room can inherit him
			if(canBePickedUp || canBeDestroyed)
			{
				if(particleCollect.isPlaying == false)
					Destroy(gameObject);
				
				return;
			}
		}
		
		if(forcedPosTimer > 0)
		{
			forcedPosTimer -= gameData.GetDelta();
		}
		else
		if(forcedPos != Vector3.zero)
		{
			gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, forcedPos, 5 * gameData.GetDelta());
			return;
		}
		
		if(goingUp)
		{
			transform.Translate(new Vector3(0,0.125f * gameData.GetDelta(),0));
			
			if(transform.position.y > startingPoint.y + 0.25f)
			{
				goingUp = false;
			}
		}
		else
		{
			transform.Translate(new Vector3(0, -0.125f * gameData.GetDelta(),0));
			
			if(transform.position.y < startingPoint.y)
			{
				goingUp = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.name == "key")
		{
			particleCollect.Play();
			particleIdle.Stop();
			phaseOut = true;
		}
		else
		if(collider.gameObject.tag == "Player")
		{
			if(!canBePickedUp)
			{
				if(canBeDestroyed)
				{
					particleCollect.Play();
					particleIdle.Stop();
				}
				
				phaseOut = true;
				return;
			}

			particleCollect.Play();
			particleIdle.Stop();

			if(canBePickedUp)
			{
				string str = gameData.thePlayer.currentRoom.gameObject.name;
				str = str.Replace("(Clone)", string.Empty);

				mySprite.SetActive(false);
				gameObject.GetComponent<Collider>().enabled = false;

				// Read before the player is frozen so the vertical speed can be put back
				// afterwards.
				float vely = gameData.thePlayer.GetComponent<Rigidbody>().velocity.y;			
				gameData.SaveFile().AddRune(gameObject.transform.parent.gameObject.name);


				gameData.CheckKongregateAchievements();

				// create pickup popup at top
				if(gameData.SaveFile().getRunesCollected().Count < 20)
				{
					gameData.CreatePopup(pickupText);
				}
				else
				{
					// if has it already
					if(gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_AllRunes) )
					{
						gameData.CreatePopup(pickupText_20Runes);
					}
					else
					{
						AchievementManager.GetAchievement(AchID.Achievement_AllRunes);
						gameData.CreatePopup(pickupText_20Runes + "\nAchievement Unlocked!");
					}
				}
				
				// player wont die / push off of screen when coming down
				gameData.FreezePlayer(true);
				
				// player will glide down instead of fall forever
				gameData.thePlayer.dropDown = true;
				
				// restore his y velocity so when hes active again he keeps falling properly
				gameData.thePlayer.GetComponent<Rigidbody>().velocity = new Vector3(0, vely, 0);
			}
		}
	}
	
	// ONLY HAPPENS IN EDITOR
	void OnDrawGizmos()
	{
		
	}
	#endregion
}
