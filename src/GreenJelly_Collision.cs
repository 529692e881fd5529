/*
 * Pushes the player away from this object on both solid contact and trigger entry. The player's
 * Rigidbody velocity is set to the offset from this object to the player, times throwbackSpeed.
 */
using UnityEngine;

public class GreenJelly_Collision : MonoBehaviour
{
	public float throwbackSpeed = 10.0f;

	// Use this for initialization
	void Awake()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			Vector3 tempVec = gameObject.transform.position - collision.gameObject.transform.position;
			collision.gameObject.GetComponent<Rigidbody>().velocity = -tempVec * throwbackSpeed;
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Player")
		{
			Vector3 tempVec = gameObject.transform.position - collider.gameObject.transform.position;
			
			// The velocity is assigned, not added, so it replaces whatever motion the player had.
			collider.gameObject.GetComponent<Rigidbody>().velocity = -tempVec * throwbackSpeed;
		}
	}
}
