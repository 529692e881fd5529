using UnityEngine;

public class GreenSlime_Collision : MonoBehaviour
{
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
			// Same push-back as the green jelly, with the speed fixed at 10.
			collision.gameObject.GetComponent<Rigidbody>().velocity = -tempVec * 10.0f;
		}
	}
}
