/*
 * Deactivates its own object after a delay: 7 seconds under a parent named Big Image Canvas,
 * otherwise 2 seconds.
 */
using UnityEngine;

public class load : MonoBehaviour {

	void Start () {
        if(transform.parent.name == "Big Image Canvas")
        {

            Invoke("NOW",7);
            
        }
        else
        {
            Invoke("NOW", 2);

        }

    }

    void NOW()
    {
        gameObject.SetActive(false);
    }

}
