// The start: does Unity's part. It registers the three scenes, opens the main menu and plays the
// first level through to its win, printing what the game does at each step.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The object is looked up through Scenes.Find, so where levels share a name the shown one is
    /// pressed; it must carry a Button.
    /// </summary>
    static void Press(string button)
    {
        Debug.Log("> press " + button);
        Scenes.Find(button).GetComponent<Button>().Press();
    }

    static void Walk(string zone)
    {
        Debug.Log("> walk into " + zone);
        // Puts the player straight onto the zone's position, inside its 2-unit trigger box, then
        // lets 0.1 s of frames pass before the button and balloon are read.
        GameManager.instance.player.position = Scenes.Find(zone).transform.position;
        EngineLoop.Run(0.1f);
        // Child 0 of Baloon2 is the Text label that Scenes adds under it.
        Debug.Log("  ActionBtn shown: " + GameManager.instance.ActionBtn.activeSelf + ", balloon: \"" + GameManager.instance.Baloon2.transform.GetChild(0).GetComponent<Text>().text + "\" shown: " + GameManager.instance.Baloon2.activeSelf);
    }

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        EngineLoop.Run(0.1f);
        Debug.Log("Scene: " + SceneManager.GetActiveScene().name);

        Press("Play");
        // The wait is split so the loading object and its text are printed part way, before the
        // scene name is read after a further 0.2 s.
        EngineLoop.Run(1.54f);
        Debug.Log("  loading shown: " + Scenes.Find("Loading").activeSelf + ", " + Scenes.Find("LoadingText").GetComponent<Text>().text);
        EngineLoop.Run(0.2f);
        Debug.Log("Scene: " + SceneManager.GetActiveScene().name + ", UnlockedLevel " + PlayerPrefs.GetInt("UnlockedLevel"));

        // The first of the ten level buttons; its click calls PlayLevel(0).
        Press("Level 1");
        EngineLoop.Run(0.2f);
        Debug.Log("Scene: " + SceneManager.GetActiveScene().name + ", level " + PlayerPrefs.GetInt("CurentLevel"));
        Debug.Log("  mission: " + Scenes.Find("Mission Text").GetComponent<Text>().text);
        EngineLoop.Run(6.5f);
        Debug.Log("  intro over: Cam1 on " + GameManager.instance.Cam1.activeSelf + ", controls on " + GameManager.instance.PlayerControls.GetComponent<Image>().enabled);

        Walk("PickPoint");
        Press("ActionBtn");
        EngineLoop.Run(2f);
        Debug.Log("  carrying: " + PlayerConditioner.instance.PickUpObjectHolder.transform.GetChild(0).name + ", arrow to " + ArrowLookAt.instance.Target.name);

        // Each level's DropPoint is built hidden, so Find falls back to the one whose level root
        // is shown.
        Walk("DropPoint");
        Press("ActionBtn");
        EngineLoop.Run(4f);
        Debug.Log("  win dialog shown: " + GameManager.instance.gameWinDailog.gameObject.activeSelf);
        Debug.Log("  Points " + PlayerPrefs.GetInt("Points") + ", UnlockedLevel " + PlayerPrefs.GetInt("UnlockedLevel"));
    }
}
