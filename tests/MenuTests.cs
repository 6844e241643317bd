/*
 * Runs the menus from a fresh engine loop. Open resets the loop, registers the scenes and loads
 * one; Press clicks a named button and is reused by GamePlayTests. The tests cover the main menu's
 * loading screen into level selection, the store and more-apps buttons, the unlock rule of level
 * selection, and a first level played from the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    // Starts the game from its main menu, as the player would.
    internal static void Open(string scene)
    {
        EngineLoop.Reset();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // The 0.1 s run lets the loaded scene start before a test presses anything.
        EngineLoop.Run(0.1f);
    }

    internal static void Press(string button)
    {
        // Clicks through the Button component, so the named object must carry one.
        Scenes.Find(button).GetComponent<Button>().Press();
    }

    [Fact]
    public void PlayShowsLoadingThenOpensLevelSelection()
    {
        Open("MainMenu");
        Press("Play");
        Assert.True(Scenes.Find("Loading").activeSelf);
        Assert.True(Scenes.Find("MainMenu").GetComponent<AudioSource>().isPlaying);
        // At 1.52 s the loading text reads 33% and the scene hasn't changed yet; by 1.62 s
        // LevelSelection is active.
        EngineLoop.Run(1.52f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("33%", Scenes.Find("LoadingText").GetComponent<Text>().text);
        EngineLoop.Run(0.1f);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<LevelSelection>());
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void PlayThroughWinsTheFirstLevel()
    {
        Open("MainMenu");
        Press("Play");
        EngineLoop.Run(2f);
        // The Level 1 button opens index 0, and 7 s gets past its intro. After the carry, the win
        // gives 400 points and sets UnlockedLevel to 1.
        Press("Level 1");
        EngineLoop.Run(7f);
        GameManager.instance.player.position = Scenes.Find("PickPoint").transform.position;
        EngineLoop.Run(0.1f);
        Press("ActionBtn");
        EngineLoop.Run(2f);
        GameManager.instance.player.position = Scenes.Find("DropPoint").transform.position;
        EngineLoop.Run(0.1f);
        Press("ActionBtn");
        EngineLoop.Run(4f);
        Assert.True(GameManager.instance.gameWinDailog.gameObject.activeSelf);
        Assert.Equal(400, PlayerPrefs.GetInt("Points"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.Empty(EngineLoop.errors);
    }

    [Theory]
    [InlineData("More Games", "https://play.google.com/store/apps/developer?id=Example+Studio")]
    [InlineData("Rate Us", "https://play.google.com/store/apps/details?id=com.example.villagelife")]
    public void StoreButtonsOpenTheirPageWithTheClickSound(string button, string url)
    {
        Open("MainMenu");
        Press(button);
        // Exactly one page opens, and the click sound plays on MainMenu's AudioSource.
        Assert.Equal(new[] { url }, Application.openedURLs);
        Assert.True(Scenes.Find("MainMenu").GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MoreAppsListsThePlatformsAppsAndClosingRestoresTime()
    {
        Open("MainMenu");
        // The platform is set before the page opens; the second item's button then opens that
        // app's page for this platform.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Press("More Apps");
        EngineLoop.Run(0.1f);
        Transform content = Scenes.Find("Content").transform;
        Assert.Equal(2, content.childCount);
        Assert.Equal("Hill Run", content.GetChild(1).GetComponent<Velnotia.MoreAppsPage.ItemView>().appName.text);
        content.GetChild(1).GetComponent<Velnotia.MoreAppsPage.ItemView>().btn.Press();
        Assert.Equal(new[] { "https://apps.apple.com/app/id1000000002" }, Application.openedURLs);

        // Time is stopped by hand so Close can be seen bringing it back to 1. Reopening still
        // gives two items, so the list isn't filled twice.
        Time.timeScale = 0;
        Press("Close");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.Find("InHouse").activeSelf);
        Press("More Apps");
        EngineLoop.Run(0.1f);
        Assert.Equal(2, content.childCount);
    }

    [Fact]
    public void LevelSelectionUnlocksUpToTheSavedLevel()
    {
        Open("LevelSelection");
        // Buttons count from 1 and indices from 0. With UnlockedLevel 2, Level 3 (index 2) is open
        // and Level 4 is not, and pressing Level 3 stores 2 in CurentLevel. The scene is loaded
        // again so it reads the new value.
        PlayerPrefs.SetInt("UnlockedLevel", 2);
        SceneManager.LoadScene("LevelSelection");
        EngineLoop.Run(0.1f);
        Assert.True(Scenes.Find("Level 3").GetComponent<Button>().interactable);
        Assert.False(Scenes.Find("Level 4").GetComponent<Button>().interactable);

        Press("Level 3");
        EngineLoop.Run(0.1f);
        Assert.Equal(2, PlayerPrefs.GetInt("CurentLevel"));
        Assert.Equal("Game Play", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackOpensTheMainMenu()
    {
        Open("LevelSelection");
        Press("Back");
        // Back shows the loading screen first, and MainMenu is active within 0.1 s.
        Assert.True(Scenes.Find("Loading").activeSelf);
        EngineLoop.Run(0.1f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
