/*
 * Knocks the player away on collision by setting their velocity to ten times myKnockback, which
 * gives (0, 10) by default, and destroys fireballs that enter its trigger. The gizmo clamps each
 * knockback component to [-1, 1] and draws it five times longer.
 */
using UnityEngine;

public class JellyRepel : MonoBehaviour {
	
	public Vector2 myKnockback = new Vector2(0, 1);
	
	// Use this for initialization
	void Awake () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			collision.gameObject.GetComponent<Rigidbody>().velocity = myKnockback * 10f;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		if(myKnockback.x > 1)
			myKnockback = new Vector2(1, myKnockback.y);
		
		if(myKnockback.x < -1)
			myKnockback = new Vector2(-1, myKnockback.y);
		
		if(myKnockback.y > 1)
			myKnockback = new Vector2(myKnockback.x, 1);
		
		if(myKnockback.y < -1)
			myKnockback = new Vector2(myKnockback.x, -1);
		
			 Gizmos.DrawLine(gameObject.transform.position, gameObject.transform.position + new Vector3(myKnockback.x, myKnockback.y, 0) * 5);
	}
	
}
