/*
 * A web guarded by the boss spider. Every fireball entering it is destroyed, but only while hearts
 * are shown does it cost myHearts a point. Once the hearts run out, the web calls WebAttacked on
 * bossSpider, deactivates myObject and hides the hearts. ShowHearts sets the flag, this object's
 * active state and the hearts' visibility together.
 */
using UnityEngine;

public class WebTarget_Script : MonoBehaviour
{
	public QueenSpider_Script bossSpider;
	public GameObject myObject;
	
	public Life_Point_Collection myHearts;
	
	private bool showHearts = true;
	// Use this for initialization
	void Start()
	{
	}
	
	void Reset()
	{
		myHearts.Reset();
		myHearts.Hide();	
	}
	
	void OnEnable()
	{
		
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag == "Fireball")
		{
			Destroy(collider.gameObject);
			
			if (!showHearts)
			{
				return;
			}
				
			myHearts.MinusHealth();
			
			if (myHearts.IsDead())
			{
				bossSpider.WebAttacked();
				myObject.SetActive(false);
				myHearts.Hide();
			}
		}
	}
	
	public void ShowHearts(bool show)
	{
		showHearts = show;
		gameObject.SetActive(show);
		
		if (show)
		{
			myHearts.Show();
		} else
		{
			myHearts.Hide();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
