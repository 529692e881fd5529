/*
 * Moves a platform through a list of points given as offsets from its room, carrying a player who
 * stands on it. OnEnable places it at the starting point and aims it. Update steps it along the
 * current heading, advances to the next point when within one step of it, and either bounces back
 * at the ends or wraps to the first. Gizmo drawing in the editor finds the room and can record new
 * points from the platform's current position.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
	private Game_Data gameData;
	
	public Vector3[] locations;
	public bool setNewLocation;
	/// <summary>
	/// Index into locations of the point currently being approached.
	/// </summary>
	private int direction;
	public float mySpeed = 1.0f;
	private bool increment = true;
	private Vector3 myMovement = new Vector3(0, 0, 0);
	public bool reverse = true;
	public int startingIndex;
	public bool startAtDifferentSpot;
	public Vector3 differentStartingSpot = new Vector3(0,0,0);
	public bool setDifferentSpot;
	
	public bool isActive = true;

	private GameObject movingTarget;
	public GameObject parentRoom;

	void Awake()
	{
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void OnEnable()
	{
		setNewLocation = false;

		direction = startingIndex;
		// A platform turned off on its way back starts forward again, as on its first enable.
		increment = true;

		if(startAtDifferentSpot)
		{
			gameObject.transform.position = parentRoom.transform.position + differentStartingSpot;
		}
		else
		{
			// Only x and y come from the point; the platform keeps its own z.
			gameObject.transform.position = new Vector3(parentRoom.transform.position.x + locations[direction].x, parentRoom.transform.position.y + locations[direction].y, gameObject.transform.position.z);
		}

		if(locations.Length < 2)
			return;

		myMovement = (parentRoom.transform.position + locations[direction]) - gameObject.transform.position;
		myMovement.Normalize();
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			collision.gameObject.GetComponent<Controls>().grounded = true;
			// Remembered so that Update moves the player by the same step as the platform.
			movingTarget = collision.gameObject;
			gameData.thePlayer.doubleJump = false;
			gameData.thePlayer.grounded = true;
		}
	}

	void OnCollisionExit(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			gameData.thePlayer.doubleJump = false;
			movingTarget = null;
		}
	}

	public void TurnOn()
	{
		isActive = true;
	}

	public void TurnOff()
	{
		isActive = false;
	}

	void Update()
	{
		if(locations.Length == 0 || !isActive)
			return;

		// if it is moving, move the player also
		gameObject.transform.position += myMovement * mySpeed * gameData.GetDelta();
		if(movingTarget)
		{
			movingTarget.transform.position += myMovement * mySpeed * gameData.GetDelta();
			gameData.thePlayer.grounded = true;
			gameData.thePlayer.doubleJump = false;
		}

		float currentDistance = Vector3.Distance(this.gameObject.transform.position, parentRoom.transform.position + locations[direction]);
		// The target's distance from itself minus one step is just the length of one step, so with
		// speed 1 and a 0.02 delta the platform turns once it is within 0.02 of the point.
		float prevDistance = Vector3.Distance(parentRoom.transform.position + locations[direction] - myMovement * mySpeed * gameData.GetDelta(), parentRoom.transform.position + locations[direction]);

		// distance from destination is less than the speed * time, so i will overshoot if i dont switch to next location
		if(currentDistance <= prevDistance)
		{
			if(increment == true)
				direction++;
			else
				direction--;

			// With reverse on and 3 points the order is 0, 1, 2, 1, 0, 1; with reverse off, going
			// past 2 gives 3, which the wrap below turns back to 0.
			if(direction == locations.Length - 1 && reverse)
			{
				increment = false;
			}
			else
			if(direction == 0 && reverse)
			{
				increment = true;
			}

			if(direction == locations.Length)
				direction = 0;

			// The heading is recomputed from the actual position, so small overshoots do not add
			// up between legs.
			myMovement = (parentRoom.transform.position + locations[direction]) - gameObject.transform.position;
			myMovement.Normalize();
		}

	}

	void OnDrawGizmos()
	{
		if(parentRoom == null)
		{
			if(gameObject.transform.parent == null)
				return;

			GameObject par = gameObject.transform.parent.gameObject;
			// Walks up the hierarchy to the first ancestor whose name contains ROOM, stopping
			// quietly if there is none.
			while(par.name.Contains("ROOM") == false)
			{
				if(par.transform.parent == null)
					return;
				
				par = par.transform.parent.gameObject;
			}
			
			parentRoom = par;
		}

		if(setDifferentSpot)
		{
			setDifferentSpot = false;
			differentStartingSpot = gameObject.transform.position - parentRoom.transform.position;
		}

		for(int i = 0; i < locations.Length; i++)
		{
			if(setNewLocation)
			{
				// Fills only the first point whose x and y are zero with the platform's current
				// offset, then clears the flag.
				if(locations[i] == new Vector3(0,0,locations[i].z))
				{
					locations[i] = gameObject.transform.position - parentRoom.transform.position;
					setNewLocation = false;
				}
			}

			int rand = Random.Range(0,3);
			if(rand == 0)
				Gizmos.color = Color.red;
			else
			if(rand == 1)
				Gizmos.color = Color.cyan;
			else
			if(rand == 2)
				Gizmos.color = Color.green;
			else
			if(rand == 3)
				Gizmos.color = Color.yellow;

			if(i == 0)
				Gizmos.color = Color.white;
			
			// Each point is marked by an X of two diagonal lines reaching 0.25 from its centre,
			// drawn at z 0; the first point is white.
			Gizmos.DrawLine(new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) - new Vector3(0.25f,0.25f,0), 
			                new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) + new Vector3(0.25f,0.25f,0));
			
			Gizmos.DrawLine(new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) - new Vector3(0.25f,-0.25f,0), 
			                new Vector3(parentRoom.transform.position.x + locations[i].x, parentRoom.transform.position.y + locations[i].y, 0) + new Vector3(0.25f,-0.25f,0));
		}
	}
}
