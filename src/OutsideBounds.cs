using UnityEngine;

public class OutsideBounds : MonoBehaviour
{
	#region Variables
	private Game_Data gameData;
	float timeSinceStarted = 0;
	#endregion
	
	#region Unity Defaults
	void Start()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent(typeof(Game_Data)) as Game_Data;
	}
	
	/// <summary>
	/// Objects ignored for the first second of the room; clearing the flag in Game_Data restarts
	/// that window with two seconds.
	/// </summary>
	void Update()
	{
		// on start objects go outside bounds
		if(timeSinceStarted < 1)
		{
			timeSinceStarted += Time.deltaTime;
		}
		if(!gameData.DetectOutsideBounds)
		{
			gameData.DetectOutsideBounds = true;
			timeSinceStarted = -1;
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(timeSinceStarted < 1)
			return;
		
		// was alive, and in the bounds of this room, but is now outside this room
		string str = collider.gameObject.name;
		// Matched by lowercased names without the clone suffix, so any name containing these words
		// is deleted on leaving.
		str = str.Replace("(Clone)", string.Empty);
		str = str.ToLower();
		
		// fireball, barrier block, firewall, hide flickercoil, enemy bullet, enemy
		if(str.Contains("bullet") == true || str.Contains("fire") == true || str.Contains("barrier") == true || str.Contains("platform") == true || collider.tag == "Enemy")
		{
			// stealth enemy have parent attached, cant delete those directly
			if(collider.gameObject.GetComponent<Slime_Patrol_Script>() != null)
			{
				// Slimes are removed through their script instead of being destroyed directly.
				collider.gameObject.GetComponent<Slime_Patrol_Script>().DestroySlime();
			}
			else
			{
				Destroy(collider.gameObject);
			}
		}
		else
		if(str.Equals("player"))
		{
			gameData.thePlayer.PlayerDied_NoLoss();
		}
	}
	#endregion
}
