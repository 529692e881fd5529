/*
 * A trigger that sets a player's velocity to ten times knockBack on entry and destroys fireballs.
 * In the editor the gizmo clamps each knockBack component to [-1, 1] and draws the direction
 * unscaled.
 */
using UnityEngine;

public class Pod_Burst : MonoBehaviour
{
	public Vector2 knockBack = new Vector2(0, 1);
	
    // Use this for initialization
    void Start()
    {
    }
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			// With the default (0, 1) the player leaves at 10 upward, and any other motion is
			// replaced.
			collider.gameObject.GetComponent<Rigidbody>().velocity = knockBack * 10;
		}
		
		if(collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}

    // Update is called once per frame
    void Update()
    {
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		if(knockBack.x > 1)
			knockBack = new Vector2(1, knockBack.y);
		
		if(knockBack.x < -1)
			knockBack = new Vector2(-1, knockBack.y);
		
		if(knockBack.y > 1)
			knockBack = new Vector2(knockBack.x, 1);
		
		if(knockBack.y < -1)
			knockBack = new Vector2(knockBack.x, -1);
		
			 Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position + new Vector3(knockBack.x, knockBack.y, 0));
	}
}
