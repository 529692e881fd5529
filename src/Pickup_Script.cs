using UnityEngine;

/// <summary>
/// Bobbing ability pickup; once collected it is saved by PICKUP name and never respawns.
/// </summary>
public class Pickup_Script : MonoBehaviour
{
	#region variables
	private Game_Data gameData;

	private Vector3 startingPoint;

	public GameObject mySprite;
	public ParticleSystem particleIdle;
	public ParticleSystem particleCollect;

	public int myColor;
	private int lastColor;
	public Texture[] MyTextures;

	public string pickupText;
	public string storyText;

	public Color particleColor = Color.red;
	private Color lastParticleColor = Color.red;

	public PICKUP pickupType = PICKUP.JUMP1;

	bool goingUp = true;
	#endregion

	#region Unity Defaults
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void Start()
	{
		startingPoint = gameObject.transform.position;

		// attach the right sprite to me, on this pickup's own copy of the material
		mySprite.GetComponent<Renderer>().material.mainTexture = MyTextures[myColor];
		mySprite.GetComponent<Renderer>().material.color = new Color(1,1,1,1);

		particleIdle.startColor = particleColor;
		particleCollect.startColor = particleColor;

		// if player already has this spells, destroy self
		if(gameData.SaveFile().HasSpell(pickupType.ToString()) == true)
		{
			// The name saved by AddSpell is what this check reads back, so renaming a PICKUP value
			// loses saved progress.
			Destroy(gameObject);
			return;
		}
	}

	void OnEnable()
	{
		particleCollect.gameObject.SetActive(false);
	}

	void Update()
	{
		// Idle particles off means collected; the object stays until the collect effect finishes.
		if(particleIdle.gameObject.activeSelf == false)
		{
			if(!particleCollect.IsAlive(true) )
			{
				Destroy(gameObject);
			}
			return;
		}

		if(goingUp)
		{
			// Bobs 0.125 units/s between startingPoint and 0.25 above, about 2 s per direction.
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
		if(collider.gameObject.tag == "Player")
		{
			particleCollect.gameObject.SetActive(true);
			particleIdle.gameObject.SetActive(false);
			mySprite.gameObject.SetActive(false);
			gameObject.GetComponent<Collider>().enabled = false;

			// add new jump to player to Save_File
			gameData.SaveFile().AddSpell(pickupType.ToString());

			// create pickup popup at top
			gameData.CreatePopup(pickupText);

			// display UI describing this pickup, pause player
			float vely = gameData.thePlayer.GetComponent<Rigidbody>().velocity.y;
			gameData.textFactory.DisplayText(storyText);

			// player will glide down instead of fall forever
			gameData.thePlayer.dropDown = true;
			
			// player wont die / push off of screen when coming down
			gameData.PauseGame(true);
			
			// restore his y velocity so when hes active again he keeps falling properly
			gameData.thePlayer.GetComponent<Rigidbody>().velocity = new Vector3(0, vely, 0);

			// turn on it's "!" symbol in book
			gameData.theInterface.infoBook.CheckBook();

			if(pickupType == PICKUP.XRAY)
			{
				// If the current room holds a hidden area, it is rechecked at once so XRAY applies
				// without reentering.
				if(gameData.thePlayer.currentRoom.transform.FindChild("HIDDEN_TRIGGER") )
				{
					var trigger = (HiddenArea_Trigger)gameData.thePlayer.currentRoom.transform.FindChild("HIDDEN_TRIGGER").transform.FindChild("HiddenArea_Trigger_On").gameObject.GetComponent("HiddenArea_Trigger");
					trigger.CheckXRay();
				}
			}
		}
	}

	// ONLY HAPPENS IN EDITOR
	void OnDrawGizmos()
	{
		if(lastColor != myColor)
		{
			lastColor = myColor;
			// An out-of-range index resets to 0 instead of indexing past MyTextures.
			if(myColor >= MyTextures.Length)
			{
				if(myColor == 0)
					return;
				
				myColor = 0;
				return;
			}
			mySprite.GetComponent<Renderer>().sharedMaterial.mainTexture = MyTextures[myColor];
		}

		if(lastParticleColor != particleColor)
		{
			lastParticleColor = particleColor;
			particleIdle.startColor = particleColor;
			particleCollect.startColor = particleColor;
		}
	}
	#endregion
}
