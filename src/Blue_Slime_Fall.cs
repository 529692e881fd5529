/*
 * Each frame, unless its Slime_Patrol_Script is spinning or it has already fallen, casts two
 * downward rays and, when the player is hit nearer than a Physics_Stop surface, spins the slime
 * toward the player.
 */
using UnityEngine;

public class Blue_Slime_Fall : MonoBehaviour {

	public bool falling;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.GetComponent<Slime_Patrol_Script>().IsSpinning() || falling ){ return;}
		
		RaycastHit hit;
		RaycastHit hit2;
		if( 
			Physics.Raycast(gameObject.transform.position, new Vector3(0, -1, 0), out hit, 100.0f, 1 << LayerMask.NameToLayer("Player")) &&
			Physics.Raycast(gameObject.transform.position, new Vector3(0, -1, 0), out hit2, 100.0f, 1 << LayerMask.NameToLayer("Physics_Stop")) 
			){
			if(hit.distance < hit2.distance){
				// Nothing in this class clears the flag, so the drop starts once.
				falling = true;
				gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
				gameObject.GetComponent<Slime_Patrol_Script>().SetDirectionToSpin(hit.point);
				gameObject.GetComponent<Slime_Patrol_Script>().SetSpinning();
			}
		}
		
	}
}
