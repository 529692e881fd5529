/*
 * Toggles the game's sound. The choice is stored under the PlayerPrefs key SoundOn, 1 for on and 0
 * for off, and shown by the tick and cross objects and the main camera's AudioSource volume.
 */
using UnityEngine;

public class SoundClick : MonoBehaviour {
	public enum BOOLSTATE {TRUE, FALSE, NOTHING};
	public GameObject tick;
	public GameObject cross;

	void Awake () {
	}
	
	void Start() {
		// On first run the key is created as on, so the read below always finds a value.
		if (!PlayerPrefs.HasKey("SoundOn")) {
			PlayerPrefs.SetInt("SoundOn", 1);
			PlayerPrefs.Save();
		}
		if (PlayerPrefs.GetInt("SoundOn")==1) {
			cross.SetActive(false);
			tick.SetActive(true);
			Camera.main.gameObject.GetComponent<AudioSource>().volume = 1;
		}
		else {
			cross.SetActive(true);
			tick.SetActive(false);
			Camera.main.gameObject.GetComponent<AudioSource>().volume = 0;
		}
	}
	
	void ButtonTouched(bool touched){
		// Only 0 counts as off. Any other stored value is treated as on and toggles to off.
		if (PlayerPrefs.GetInt("SoundOn")==0) {
			cross.SetActive(false);
			tick.SetActive(true);
			PlayerPrefs.SetInt("SoundOn", 1);
			Camera.main.gameObject.GetComponent<AudioSource>().volume = 1;
		}
		else {
			PlayerPrefs.SetInt("SoundOn", 0);
			cross.SetActive(true);
			tick.SetActive(false);
			Camera.main.gameObject.GetComponent<AudioSource>().volume = 0;
		}
	}
	
	void OnMouseUp() {
		// Only the release toggles, so one click flips the setting once.
		ButtonTouched(false);
	}
}
