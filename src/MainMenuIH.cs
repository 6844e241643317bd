/*
 * Shows the inhouse object while this component is enabled, and asks MoreAppsHandler to refresh
 * its UI.
 */
using UnityEngine;
using Velnotia.MoreAppsPage;


public class MainMenuIH : MonoBehaviour {

    public GameObject inhouse;

    void OnEnable()
    {
        inhouse.SetActive(true);
        // The refresh runs through Invoke after a tiny delay instead of inside OnEnable.
        Invoke("ImageChange", 0.00001f);
    }

    void ImageChange()
    {
        MoreAppsHandler.instance.StartCoroutine(MoreAppsHandler.instance.updateUI(false));
    }

    void OnDisable()
    {
        Time.timeScale = 1;
        inhouse.SetActive(false);
    }
}
