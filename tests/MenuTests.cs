using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is global state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    // Starts the game from its main menu, as the player would.
    public static void Open(string scene)
    {
        EngineLoop.Reset();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        EngineLoop.Run(0.1f);
    }

    static void Press(string button)
    {
        Scenes.Find(button).GetComponent<Button>().Press();
    }

    [Fact]
    public void PlayShowsLoadingThenOpensLevelSelection()
    {
        Open("MainMenu");
        Press("Play");
        Assert.True(Scenes.Find("Loading").activeSelf);
        Assert.True(Scenes.Find("MainMenu").GetComponent<AudioSource>().isPlaying);
        EngineLoop.Run(1.52f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("33%", Scenes.Find("LoadingText").GetComponent<Text>().text);
        EngineLoop.Run(0.1f);
        Assert.Equal("LevelSelection", SceneManager.GetActiveScene().name);
        Assert.NotNull(Object.FindObjectOfType<LevelSelection>());
        Assert.Empty(EngineLoop.errors);
    }
}
