using UnityEngine;

/// <summary>
/// A row of hearts: each child is one heart, shown while it is left.
/// </summary>
public class Life_Point_Collection : MonoBehaviour
{
	// -1 until the first Reset or hit: all hearts are left.
	private int health = -1;
	private bool shown = true;
	
	public void Reset()
	{
		health = transform.childCount;
		UpdateHearts();
	}
	
	public void Show()
	{
		shown = true;
		UpdateHearts();
	}
	
	public void Hide()
	{
		shown = false;
		UpdateHearts();
	}
	
	public void MinusHealth()
	{
		health = System.Math.Max(0, GetHealth() - 1);
		UpdateHearts();
	}
	
	public bool IsDead()
	{
		return GetHealth() == 0;
	}
	
	public int GetHealth()
	{
		return health < 0 ? transform.childCount : health;
	}
	
	private void UpdateHearts()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(shown && i < GetHealth());
		}
	}
}
