/*
 * Level-select scene. On start it makes the buttons of every unlocked level clickable, and it
 * loads scenes asynchronously with a percentage readout. PlayLevel writes "CurentLevel", which
 * GameManager reads on Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public GameObject loading;
    public Text LoadingText;
    public Transform levels;
    private int selectedLevel = 1, unlockLevelNum;
    bool calladsOnce = true;

    AsyncOperation asynLoading;


    // Start is called before the first frame update
    void Start()
    {
        unlockLevelNum = PlayerPrefs.GetInt("UnlockedLevel");
        print("Unlocked Level : " + unlockLevelNum);
        // The bound is inclusive, so UnlockedLevel 2 enables buttons 0, 1 and 2.
        for (int a = 0; a <= PlayerPrefs.GetInt("UnlockedLevel"); a++)
        {
            levels.GetChild(0).GetChild(a).GetComponent<Button>().interactable = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (asynLoading != null)
        {
        }
    }
    public void BackButton()
    {
        loading.gameObject.SetActive(true);

        StartCoroutine(Loading("MainMenu"));
    }

    public void PlayLevel(int lvl)
    {
        PlayerPrefs.SetInt("CurentLevel", lvl);
        // Saved before the scene changes, so the level choice persists.
        PlayerPrefs.Save();
        loading.SetActive(true);
        StartCoroutine(Loading("Game Play"));
    }

    IEnumerator Loading(string levelName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);

        while (!operation.isDone)
        {
            // Unity's load progress reaches 0.9 before scene activation, so dividing by 0.9 makes
            // that point read 100%.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            LoadingText.text = (progress * 100f).ToString("f0") + "%";
            yield return null;
        }
        yield return asynLoading;
    }

}
