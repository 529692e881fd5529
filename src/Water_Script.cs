/*
 * Tells the player's Controls when the player enters this water, passing the surface height and
 * whether the water is dangerous.
 */
using UnityEngine;

public class Water_Script : MonoBehaviour
{
	#region Variables
	public bool dangerous = false;
	#endregion
	
	#region Unity Defaults
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			collider.gameObject.GetComponent<Controls>().SetInWater(true, transform.position.y, dangerous);
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			// Leaving while below this object's y keeps the player marked as in water.
			if(collider.gameObject.transform.position.y > this.gameObject.transform.position.y)
			{
				collider.gameObject.GetComponent<Controls>().SetInWater(false, 0, dangerous);
			}
		}
	}
	#endregion
}
