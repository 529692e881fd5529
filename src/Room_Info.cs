using UnityEngine;

/// <summary>
/// Root of a room prefab: the effect the room forces on the player, and its activation when entered.
/// </summary>
public class Room_Info : MonoBehaviour
{
	public ROOMEFFECT myRoomEffect = ROOMEFFECT.NONE;
	
	/// <summary>
	/// Turns the room on and brings the main camera to it, keeping the camera's depth.
	/// </summary>
	public void ActivateRoom()
	{
		gameObject.SetActive(true);
		Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, Camera.main.transform.position.z);
	}
}
