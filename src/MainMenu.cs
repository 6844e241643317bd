/*
 * Menu button handlers play a click sound, then either open a store page or show a loading panel
 * and load the level-selection scene asynchronously, updating a percentage label each frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject loading;
    public Text LoadingText;
    private AsyncOperation asynLoading;
    private AudioSource myAudio;
    bool calladsOnce = true;
    void Start()
    {
        // Start must run before any handler, because PlayAudio uses this cached source.
        myAudio = GetComponent<AudioSource>();
    }
    public void PlayAudio()
    {
        myAudio.Play();
    }
    bool once = true;
    public void Play()
    {
        PlayAudio();
        loading.SetActive(true);
        StartCoroutine(Loading("LevelSelection"));
		AddsCalling.AllAds ();
    }
    public void MoreGames()
    {
        PlayAudio();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
    }
    public void RateUs()
    {
        PlayAudio();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.villagelife");
    }
    IEnumerator Loading(string levelName)
    {
        // The delay lets the loading panel shown by Play appear before loading begins.
        yield return new WaitForSeconds(1.5f);
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        while (operation.isDone == false)
        {
            // Progress is divided by 0.9 so the label can reach 100; for example, 0.45 becomes 0.5
            // and shows "50%".
            float progress = Mathf.Clamp01(operation.progress / .9f);
            LoadingText.text = (progress * 100f).ToString("f0") + "%";
            yield return null;

        }
        yield return asynLoading;
    }
    bool onceAgain = true;
    void callAd() {

        if (calladsOnce)
        {
            
            // Cleared on the first call, so later calls skip this block.
            calladsOnce=false;
            if (PlayerPrefs.GetInt("isAdsoff") == 0)
            {
            }

        }
    }
}
