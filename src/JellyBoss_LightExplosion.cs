/*
 * While exploding, freezes the player every frame and widens the object while flattening it by the
 * same amount. When its width reaches maxSize it shrinks to zero and deactivates, which is the
 * signal JellyBossTrigger waits for.
 */
using UnityEngine;

public class JellyBoss_LightExplosion : MonoBehaviour {
	
	private Game_Data gameData;
	
	public Controls player;
	public float maxSize = 50f;
	public float speed = 1.0f;
	public bool exploding = false;
	
	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool dead = false;
		if(exploding == true)
		{
			gameData.FreezePlayer(true);
			gameObject.transform.localScale += new Vector3(speed * gameData.GetDelta(), -(speed * gameData.GetDelta()), 0);
			if(gameObject.transform.localScale.x >= maxSize)
			{
				gameObject.transform.localScale = new Vector3(0, 0, 0);
				dead = true;
			}
			
			if(dead == true)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
