/*
 * Deactivates its own game object when the Escape key is released.
 */
using UnityEngine;

public class GoAwayAtEscapeKey : MonoBehaviour {

	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            gameObject.SetActive(false);
        }
	
	}
}
