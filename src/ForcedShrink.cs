/*
 * Trigger zone that, when the player enters, calls the player's Controls.ForceShrink with this
 * zone's forceShrink value, turning forced shrinking on or off.
 */
using UnityEngine;

public class ForcedShrink : MonoBehaviour {
    public bool forceShrink;

	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
        
	}

    void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.tag != "Player")
            return;

        Controls controls = collider.gameObject.GetComponent<Controls>();
        if(forceShrink) {
            controls.ForceShrink(true);
        }
        else {
            controls.ForceShrink(false);
        }
    }

    void Update () {
	
	}
}
