/*
 * Marks a point on a slime's patrol route and, when a slime touches it, reshapes and repositions
 * that slime so it turns onto the next stretch of path. An Enemy-tagged collider entering the
 * trigger is handed to that slime's Slime_Patrol_Script.PatrolInfoCollision, which runs its own
 * checks and then calls back UpdateObject with the slime's GameObject. UpdateObject acts on a
 * slime only when its clockwise flag equals the marker's. It then overwrites the slime's scale and
 * z rotation and snaps one position axis against the marker's edge. OnDrawGizmos draws the
 * configured arrow and a dot at the marker in the editor.
 */
using UnityEngine;

public class Slime_Patrol_Info : MonoBehaviour
{
	/// <summary>
	/// Absolute z Euler angle, in degrees, written to the slime; any x and y rotation it had is
	/// cleared.
	/// </summary>
	public float intendedRotation;
	
	/// <summary>
	/// Selects which of the six snapping formulas in UpdateObject repositions the slime; a value
	/// not handled there leaves its position as it was.
	/// </summary>
	public SNAPAXIS snapAxis;
	
	/// <summary>
	/// A slime is updated only when its own clockwise flag equals this one; the gizmo is red when
	/// true and blue when false.
	/// </summary>
	public bool clockwise = true;
	
	/// <summary>
	/// When set, the slime's clockwise flag is made the opposite of this marker's once it has been
	/// updated.
	/// </summary>
	public bool switchClockwise = false;
	
	/// <summary>
	/// NONE makes UpdateObject return before scale, rotation or position are touched, and draws
	/// only a white dot.
	/// </summary>
	public DIRECTIONARROW ArrowDirection = DIRECTIONARROW.DOWN;
	
	/// <summary>
	/// Per-axis override for the slime's localScale; a zero component keeps the slime's current
	/// value, so the default of all zeros changes nothing.
	/// </summary>
	public Vector3 intendedScale = new Vector3(0,0,0);
	
	/// <summary>
	/// Decides what happens to a slime whose White_Slime_Fall is falling: true leaves it untouched,
	/// false ends the fall and carries on with the update.
	/// </summary>
	public bool ignoreWhenDropping = true;
	// Number of blocks added.
	
	private static int totalBlocks = 0;
	
	/// <summary>
	/// Appends the shared counter to the name so each marker gets a different suffix;
	/// Slime_Patrol_Script compares names to skip the marker it just used, so a second marker with
	/// the same name reached right after the first would be skipped.
	/// </summary>
	void Start()
	{
		gameObject.name += totalBlocks.ToString();
		totalBlocks++;
	}
	
	bool ArrowIsStraight(DIRECTIONARROW theArrow)
	{
		return theArrow == DIRECTIONARROW.LEFT || theArrow == DIRECTIONARROW.RIGHT || theArrow == DIRECTIONARROW.UP || theArrow == DIRECTIONARROW.DOWN;
	}
	
	public void UpdateObject(GameObject theObject)
	{
		// Slimes whose flag differs pass through unchanged, so a marker affects slimes of only one
		// direction flag.
		if(theObject.GetComponent<Slime_Patrol_Script>().clockwise == clockwise)
		{
			// The component is looked up first so slimes without it skip the falling check.
			if(theObject.GetComponent("White_Slime_Fall") as White_Slime_Fall != null && theObject.GetComponent<White_Slime_Fall>().falling)
			{
				if(ignoreWhenDropping)
					return;
				else
					theObject.GetComponent<White_Slime_Fall>().falling = false;
			}
			if(ArrowDirection == DIRECTIONARROW.NONE)
				return;
				
			// Example: intendedScale (0,-1,0) on a slime scaled (2,1,1) gives (2,-1,1), flipping
			// it vertically while keeping its width and the sign of its x scale.
			Vector3 intendedVector = theObject.transform.localScale;
			if(intendedScale != new Vector3(0,0,0))
			{
				if(intendedScale.x != 0)
					intendedVector.x = intendedScale.x;
				if(intendedScale.y != 0)
					intendedVector.y = intendedScale.y;
				if(intendedScale.z != 0)
					intendedVector.z = intendedScale.z;
				
			}
			
			theObject.transform.localScale = intendedVector;
				
			// Rotation is set, not added, so the result doesn't depend on the slime's earlier
			// orientation.
			theObject.transform.eulerAngles = new Vector3(0,0,intendedRotation);
			
			// Sizes are taken as absolute values because the sign of x scale encodes patrol
			// direction and y may be negated by intendedScale; the marker's own localScale is used
			// as its size without taking the absolute value.
			Vector3 otherAbsolute = new Vector3(Mathf.Abs(theObject.transform.localScale.x),Mathf.Abs(theObject.transform.localScale.y),Mathf.Abs(theObject.transform.localScale.z));
			
			// Example: marker at x 0 with scale x 1, slime with absolute scale (1, 0.5): x = 0 +
			// 0.5 - 0.25 + 0.5 = 0.75. Only the snapped axis moves; the other two keep the slime's
			// current coordinates.
			if(snapAxis == SNAPAXIS.BOTTOM_TO_RIGHT)
			{
				theObject.transform.position = new Vector3(gameObject.transform.position.x + gameObject.transform.localScale.x/
				2 - otherAbsolute.y/2 + otherAbsolute.x / 2, theObject.transform.position.y, theObject.transform.position.z);
			}
			else if(snapAxis == SNAPAXIS.BOTTOM_TO_LEFT)
			{
				theObject.transform.position = new Vector3(gameObject.transform.position.x - gameObject.transform.localScale.x/ 
				2 - otherAbsolute.x / 2, theObject.transform.position.y, theObject.transform.position.z);
			}
			else if(snapAxis == SNAPAXIS.BOTTOM_TO_TOP)
			{
				theObject.transform.position = new Vector3(theObject.transform.position.x,gameObject.transform.position.y + gameObject.transform.localScale.y/
				2 + otherAbsolute.y/2, theObject.transform.position.z);
			}
			else if(snapAxis == SNAPAXIS.BOTTOM_TO_BOTTOM)
			{
				theObject.transform.position = new Vector3(theObject.transform.position.x,gameObject.transform.position.y - gameObject.transform.localScale.y/
				2 - otherAbsolute.y/2, theObject.transform.position.z);
			}
			else if(snapAxis == SNAPAXIS.TOP_LEFT)
			{
				// Unlike the other cases this subtracts the slime's full absolute y scale rather
				// than half of it.
				theObject.transform.position = new Vector3(gameObject.transform.position.x - gameObject.transform.localScale.x/2 
				- otherAbsolute.y, theObject.transform.position.y, theObject.transform.position.z);
			}
			else if(snapAxis == SNAPAXIS.TOP_BOTTOM)
			{
				// Mixes both slime sizes: marker at y 0 with scale y 1 and slime absolute scale
				// (1, 0.5) gives y = 0 - 0.5 - 0.5 + 0.25 = -0.75.
				theObject.transform.position = new Vector3(theObject.transform.position.x,gameObject.transform.position.y - gameObject.transform.localScale.y/
				2 - otherAbsolute.x / 2 + otherAbsolute.y / 2, theObject.transform.position.z);
			}
			if(switchClockwise)
			{
				// Writes the field directly instead of calling SetClockwise, so the x scale sign
				// stays as set above; the new flag decides which markers act on this slime next.
				theObject.GetComponent<Slime_Patrol_Script>().clockwise = !clockwise;
			}
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Every Enemy-tagged object is expected to carry a Slime_Patrol_Script; the slime decides
		// whether to call back into UpdateObject.
		if(collider.gameObject.tag == "Enemy")
			collider.gameObject.GetComponent<Slime_Patrol_Script>().PatrolInfoCollision(gameObject.GetComponent<Collider>());
	}
	
	
	/// <summary>
	/// Straight arrows are one unit long with 0.1 diagonal barbs; diagonal arrows reach one unit on
	/// each axis with 0.2 axis-aligned barbs.
	/// </summary>
	void OnDrawGizmos()
	{
		if(clockwise)
			Gizmos.color = Color.red;
		else
			Gizmos.color = Color.blue;
		
		if(ArrowDirection == DIRECTIONARROW.UP)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(0,1,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(0,1,0),gameObject.transform.position + new Vector3(0,1,0) + new Vector3(-0.1f,-0.1f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(0,1,0),gameObject.transform.position + new Vector3(0,1,0) + new Vector3(0.1f,-0.1f,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.DOWN)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(0,-1,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(0,-1,0),gameObject.transform.position + new Vector3(0,-1,0) + new Vector3(-0.1f,0.1f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(0,-1,0),gameObject.transform.position + new Vector3(0,-1,0) + new Vector3(0.1f,0.1f,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.RIGHT)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(1,0,0));
			
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(1,0,0),gameObject.transform.position + new Vector3(1,0,0) + new Vector3(-0.1f,-0.1f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(1,0,0),gameObject.transform.position + new Vector3(1,0,0) + new Vector3(-0.1f,0.1f,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.LEFT)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(-1,0,0));
			
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(-1,0,0),gameObject.transform.position + new Vector3(-1,0,0) + new Vector3(0.1f,-0.1f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(-1,0,0),gameObject.transform.position + new Vector3(-1,0,0) + new Vector3(0.1f,0.1f,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.DOWNLEFT)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(-1,-1,0));
			
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(-1,-1,0),gameObject.transform.position + new Vector3(-1,-1,0) + new Vector3(0,0.2f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(-1,-1,0),gameObject.transform.position + new Vector3(-1,-1,0) + new Vector3(0.2f,0,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.DOWNRIGHT)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(1,-1,0));
			
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(1,-1,0),gameObject.transform.position + new Vector3(1,-1,0) + new Vector3(0,0.2f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(1,-1,0),gameObject.transform.position + new Vector3(1,-1,0) + new Vector3(-0.2f,0,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.UPLEFT)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(-1,1,0));
			
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(-1,1,0),gameObject.transform.position + new Vector3(-1,1,0) + new Vector3(0,-0.2f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(-1,1,0),gameObject.transform.position + new Vector3(-1,1,0) + new Vector3(0.2f,0,0));
		}
		else if(ArrowDirection == DIRECTIONARROW.UPRIGHT)
		{
			Gizmos.DrawLine(gameObject.transform.position,gameObject.transform.position + new Vector3(1,1,0));
			
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(1,1,0),gameObject.transform.position + new Vector3(1,1,0) + new Vector3(0,-0.2f,0));
			Gizmos.DrawLine(gameObject.transform.position + new Vector3(1,1,0),gameObject.transform.position + new Vector3(1,1,0) + new Vector3(-0.2f,0,0));
		}
		
		// The dot at the marker's centre is drawn in every case, white only when no arrow is set.
		if(ArrowDirection == DIRECTIONARROW.NONE)
			Gizmos.color = Color.white;
		Gizmos.DrawSphere(gameObject.transform.position,0.1f);
	}
}
