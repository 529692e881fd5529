/*
 * Fades a hidden area's material toward a target opacity when the player walks in, and stops the
 * paired trigger's fade so only one runs at a time. If the save file holds the XRAY spell, the
 * fade starts at once and player entries are ignored.
 */
using UnityEngine;

public class HiddenArea_Trigger : MonoBehaviour
{
	#region Variables
	private Game_Data gameData;

	public GameObject hiddenArea;
	public GameObject otherTrigger;
	[HideInInspector]
	public bool changing = false;
	
	private bool autoUnlock = false;

	public bool removeArea = true;
	public float opacityNeeded = 0.5f;
	public float rateOfChange = 0.05f;

	public string HiddenAreaText = "FirstHiddenArea";
	#endregion
	
	#region Unity Defaults
	void Start()
	{
		CheckXRay();
	}

	public void CheckXRay()
	{
		if(gameData.SaveFile().HasSpell("XRAY") )
		{
			autoUnlock = true;
			changing = true;
			removeArea = true;
		}
	}

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

		// set opacity to 100 on start
		Color col = hiddenArea.GetComponent<Renderer>().sharedMaterial.color;
		col.a = 1.0f;
		hiddenArea.GetComponent<Renderer>().sharedMaterial.color = col;
	}
	
	void Update()
	{
		if(changing)
		{
			Color col = hiddenArea.GetComponent<Renderer>().sharedMaterial.color;
			if(removeArea)
			{
				// Alpha steps by rateOfChange each frame, not scaled by time: from 1 down to 0.5
				// at 0.05 takes 10 frames, and the last step clamps to opacityNeeded.
				col.a -= rateOfChange;
				if(col.a <= opacityNeeded)
				{
					changing = false;
					col.a = opacityNeeded;
				}
			}
			else
			{
				col.a += rateOfChange;
				if(col.a >= opacityNeeded)
				{
					changing = false;
					col.a = opacityNeeded;
				}
			}
			hiddenArea.GetComponent<Renderer>().sharedMaterial.color = col;
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			if(autoUnlock)
				return;

			if(removeArea)
			{
				gameData.textFactory.DisplayText(HiddenAreaText);
			}
			changing = true;
			otherTrigger.GetComponent<HiddenArea_Trigger>().changing = false;
		}
	}
	#endregion
}
