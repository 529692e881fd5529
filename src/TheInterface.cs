/*
 * Holds the on-screen control references and forwards each button's touched state to its
 * Interface_Controls highlight; also blanks the flash overlay and records the pause button's
 * position.
 */
using UnityEngine;

public class TheInterface : MonoBehaviour
{

	/// <summary>
	/// Static, so shared by all instances and kept across enables; zero means not yet recorded.
	/// </summary>
	private static Vector3 pauseStartingPos = Vector3.zero;
	public GameObject pauseButton;
	public InterfaceText interfaceText;
	public GameObject speedUp;
	public InfoBook infoBook;
	public GameObject flash;

	public Interface_Controls leftArrow;
	public Interface_Controls rightArrow;
	public Interface_Controls jumpButton;
	public Interface_Controls shrinkButton;
	public Interface_Controls shootButton;
	
	public void HideFlash ()
	{
		// sharedMaterial changes the material that every renderer using it shares; transparent
		// black hides the flash.
		flash.GetComponent<Renderer> ().sharedMaterial.color = new Color (0f, 0f, 0f, 0f);
	}

	void Start ()
	{
	}

	public void leftArrow_Key (bool  touched)
	{		
		leftArrow.DisplayKeyLight (touched);
	}
	
	public void rightArrow_Key (bool  touched)
	{		
		rightArrow.DisplayKeyLight (touched);
	}
	
	public void jumpButton_Key (bool  touched)
	{		
		jumpButton.DisplayKeyLight (touched);
	}
	
	public void shrinkButton_Key (bool  touched)
	{		
		shrinkButton.DisplayKeyLight (touched);
	}
	
	public void shootButton_Key (bool  touched)
	{		
		shootButton.DisplayKeyLight (touched);
	}

	void OnEnable ()
	{
		if (pauseStartingPos == Vector3.zero)
			pauseStartingPos = pauseButton.gameObject.transform.position;
	}
}
