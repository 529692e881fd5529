/*
 * A boss projectile moved each frame by the velocity given to SetVelocity, scaled by Game_Data's
 * delta. Hitting the player kills them when doesDamage is set and pushes them away. The bullet is
 * then destroyed if it hit the player or a brick.
 */
using UnityEngine;

public class Boss_Bullets : MonoBehaviour {

	private Game_Data gameData;
	private Vector3 myVel = new Vector2(0,0);
	private bool IgnoreMovingPlatforms = true;
	public float throwbackSpeed = 10f;
	public bool doesDamage = true;
	
	void Awake()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();
	}
	
	void Update () 
	{
		gameObject.transform.position += myVel * gameData.GetDelta();
	}
	
	void OnCollisionEnter(Collision collision)
    {
		if(collision.gameObject.tag == "Player")
		{
			if(doesDamage)
				collision.gameObject.GetComponent<Controls>().PlayerDied();
			// This vector points from the player to the bullet, so its negation pushes the player
			// away; harmless bullets push three times as hard.
			Vector3 vel = gameObject.transform.position - collision.gameObject.transform.position;
			if(doesDamage)
            	collision.gameObject.GetComponent<Rigidbody>().velocity = -vel * throwbackSpeed;
			else
				collision.gameObject.GetComponent<Rigidbody>().velocity = -vel * (throwbackSpeed*3);
		}
			
		
        if (collision.gameObject.tag == "Player" ||
			collision.gameObject.tag == "Brick" ||
			(collision.gameObject.tag == "MovingPlatform" && !IgnoreMovingPlatforms))
		{
			Destroy(gameObject);
		}
    }
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "Fireball")
		{
			collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
			DestroyBullet();
		}
	}
	
	public void DestroyBullet()
	{
	}
	
	public void SetVelocity(Vector2 vel)
	{
		// z is dropped so the bullet stays on its plane.
		myVel = new Vector3(vel.x, vel.y,0);
	}
}
