/*
 * Starts a slime's fall onto the player: each frame until it spins or falls, it casts 100 units
 * down to the Player and Physics_Stop layers, and when the player is hit nearer than a stop it
 * aims the spin at the hit point.
 */
using UnityEngine;

public class White_Slime_Fall : MonoBehaviour
{
	public bool falling;
	// Use this for initialization
	void Start()
	{
	}
	// Update is called once per frame
	void Update()
	{
		if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning() || falling)
			return;
		RaycastHit hit;
		
		RaycastHit hit2;
		
		
		if(Physics.Raycast(gameObject.transform.position, new Vector3(0,-1,0), out hit, 100, 1 << LayerMask.NameToLayer("Player")))
		{
			// With no Physics_Stop hit in range nothing happens, even if the player is below.
			if(Physics.Raycast(gameObject.transform.position, new Vector3(0,-1,0), out hit2, 100, 1 << LayerMask.NameToLayer("Physics_Stop")))
			{
				if(hit.distance < hit2.distance)
				{
					falling = true;
					gameObject.transform.eulerAngles = new Vector3(0,0,0);
					gameObject.GetComponent<Slime_Patrol_Script>().SetDirectionToSpin(hit.point);
					gameObject.GetComponent<Slime_Patrol_Script>().SetSpinning();
				}
				
			}
		}
	}
}
