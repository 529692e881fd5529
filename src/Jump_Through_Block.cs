using UnityEngine;

public class Jump_Through_Block : MonoBehaviour
{
	#region Variables
	// Shared by every block: a block that finds the barrier already hidden by another can't look it up
	// by name.
	private static GameObject Outside_Barrier;
	public BoxCollider theBrick;
	#endregion
	
	#region Unity Defaults
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// Lets the player pass through theBrick from inside and hides the shared "Outside_Barrier"
	/// while doing so.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		if(collider != null)
		if(theBrick != null)
		if(collider.gameObject.tag == "Player")
		{
			if(Outside_Barrier == null)
				Outside_Barrier = GameObject.Find("Outside_Barrier");
			// Looked up by name once and cached for every block; the object must exist in the scene
			// when first needed.
			Outside_Barrier.SetActive(false);

			Physics.IgnoreCollision(collider, theBrick);
		}
	}

	void OnTriggerExit(Collider collider)
	{
		if(collider != null)
		if(theBrick != null)
		if(collider.gameObject.tag == "Player")
		if(collider.enabled == true)
		if(theBrick.enabled)
		{
			if(Outside_Barrier == null)
				Outside_Barrier = GameObject.Find("Outside_Barrier");

			// Passing false re-enables the collision ignored on enter.
			Physics.IgnoreCollision(collider, theBrick, false);
			Outside_Barrier.SetActive(true);
		}
	}
	#endregion
}
