/*
 * Runs a skip button for the opening cutscene. Mouse clicks reach ButtonTouched through
 * OnMouseDown and OnMouseUp. On iPhone, Update raycasts each touch against this object's collider
 * instead. The skipped flag makes the skip happen only once. Game_Data, found in Awake, carries
 * all the state the skip changes.
 */
using UnityEngine;

public class SkipCinematic : MonoBehaviour {
	public enum BOOLSTATE {TRUE, FALSE, NOTHING};
	bool touching;
	bool skipped;
	Game_Data gameData;

	public InitialCinematic cinematic;

	void Awake() {
		// An object named GAME_DATA must exist when this awakes. Otherwise gameData stays unset
		// and the first touch throws.
		gameData=GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	/// <summary>
	/// Ends the cutscene by giving control back to the player and moving them to the cinematic's
	/// second room. Saving comes last, so the file is written after the new room is set. The
	/// argument is not read. It runs once: a click's press and release both reach it.
	/// </summary>
	void ButtonTouched(bool touched) {
		if (skipped) {
			return;
		}
		skipped=true;
		gameData.thePlayer.overrideAnimations=false;
		gameData.thePlayer.overrideMovement=false;
		gameData.stopCounting=false;
		gameData.thePlayer.playerSprite.PlayAnim("Left_Idle");
		gameData.FreezePlayer(false);
		gameData.thePlayer.DestroyCurrentRoom();
		gameData.textFactory.ClearText();
		gameData.NewPlayer(cinematic.Room2, cinematic.Room2Door);

		gameData.dontSave=false;
		gameData.SaveFile().SaveData();
	}

	void OnMouseDown() {
		ButtonTouched(true);
	}

	void OnMouseUp() {
		ButtonTouched(false);
	}

	void Update() {
		// Other platforms rely on the mouse callbacks alone, so the touch scan is left to iPhone.
		if (Application.platform != RuntimePlatform.IPhonePlayer) {
			return;
		}
		// NOTHING means no touch of that phase this frame. FALSE means some touch of that phase
		// missed the collider. TRUE means at least one hit it. A hit only raises a flag, so with
		// two new touches, one on the button and one elsewhere, checkForTouchDown ends as TRUE.
		BOOLSTATE checkForTouchDown=BOOLSTATE.NOTHING;
		BOOLSTATE checkForTouchUp=BOOLSTATE.NOTHING;
		BOOLSTATE checkForTouchStay=BOOLSTATE.NOTHING;
		foreach (Touch touch in Input.touches) {
			// A finger resting still on the button ends the whole frame's check. No press or
			// release fires while it stays there.
			if (touch.phase == TouchPhase.Stationary) {
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;
				if (
					Physics.Raycast(ray, out hit)
					&& hit.collider == gameObject.GetComponent<Collider>()
					) {
					return;
				}
			}
			if (touch.phase == TouchPhase.Began) {
				if (checkForTouchDown==BOOLSTATE.NOTHING) {
					checkForTouchDown=BOOLSTATE.FALSE;
				}
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;
				if (
					Physics.Raycast(ray, out hit)
					&& hit.collider == gameObject.GetComponent<Collider>()
					) {
					checkForTouchDown=BOOLSTATE.TRUE;
				}
			}
			else if (touch.phase == TouchPhase.Moved && touching) {
				if (checkForTouchStay==BOOLSTATE.NOTHING) {
					checkForTouchStay=BOOLSTATE.FALSE;
				}
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;
				if (
					Physics.Raycast(ray, out hit)
					&& hit.collider == gameObject.GetComponent<Collider>()
					) {
					checkForTouchStay=BOOLSTATE.TRUE;
				}
			}
			else if (touch.phase == TouchPhase.Ended && touching) {
				if (checkForTouchUp==BOOLSTATE.NOTHING) {
					checkForTouchUp=BOOLSTATE.FALSE;
				}
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;
				if (
					Physics.Raycast(ray, out hit)
					&& hit.collider == gameObject.GetComponent<Collider>()
					) {
					checkForTouchUp=BOOLSTATE.TRUE;
				}
			}
		}
		// A new press wins over a release in the same frame because of the else-if.
		if (checkForTouchDown==BOOLSTATE.TRUE) {
			ButtonTouched(true);
		}
		else if (checkForTouchStay==BOOLSTATE.FALSE || checkForTouchUp==BOOLSTATE.TRUE) {
			ButtonTouched(false);
		}
	}
}
