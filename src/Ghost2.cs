using UnityEngine;

/// <summary>
/// The ghost of the ending.
/// </summary>
public class Ghost2 : MonoBehaviour
{
	public PackedSprite mySprite;
	
	public void StartIdle()
	{
		mySprite.PlayAnim("Idle");
	}
}
