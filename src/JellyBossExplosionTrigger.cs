/*
 * Wakes a blob. When an object with JellyBounce enters, it hides that object and sets the light
 * explosion going. Update waits until the light's object is inactive, then shows the blob, reports
 * it to JellyBossCollection, destroys this trigger and hides the linked door if there is one.
 */
using UnityEngine;

public class JellyBossExplosionTrigger : MonoBehaviour {
	
	public JellyBoss_LightExplosion myLight;
	public JellyBoss myJellyBoss;
	public Room_To_Room doorToTurnOff;
	
	bool triggered;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable()
	{
		myLight.gameObject.SetActive(false);
		myJellyBoss.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(triggered)
		if(!myLight.gameObject.activeSelf)
		{
			myJellyBoss.gameObject.SetActive(true);
			
			myJellyBoss.jellyBossCollection.JellyActivated();
			
			// Destroy takes effect after the frame, so the door lines below still run.
			Destroy(gameObject);
			
			if(doorToTurnOff != null)
			{
				doorToTurnOff.gameObject.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.GetComponent("JellyBounce") as JellyBounce != null)
		{
			myLight.gameObject.SetActive(true);
			myLight.exploding = true;
			
			collider.gameObject.SetActive(false);
			triggered = true;
		}
	}
}
