/*
 * Drives the Game Play scene through whole levels and checks the game's state after each step.
 * Every test starts with Level, which resets the engine loop, stores the level index in
 * PlayerPrefs and loads the scene. The helpers then move the player by setting its position and
 * advance time with EngineLoop.Run, so every timing in these tests is seconds of that loop.
 * Buttons are pressed through MenuTests.Press, and results are read back from
 * GameManager.instance, named scene objects and PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests
{
    /// <summary>
    /// A property rather than a stored field, so it reads GameManager.instance on each use and,
    /// after Level, Restart or Next reloads the scene, refers to the manager of the scene now
    /// loaded.
    /// </summary>
    static GameManager gm { get { return GameManager.instance; } }

    // Opens Game Play on a level as the level picker does, past the 6 s intro unless asked.
    static void Level(int n, float wait = 6.5f)
    {
        // Reset comes first so state from an earlier test doesn't carry over. The index is written
        // before LoadScene, the same way the level picker does it, and indices are zero-based: the
        // picker's Level 3 button stores 2.
        EngineLoop.Reset();
        Scenes.Register();
        PlayerPrefs.SetInt("CurentLevel", n);
        SceneManager.LoadScene("Game Play");
        // The default 6.5 s lands just past the intro; tests that inspect the intro itself pass
        // 0.1 s.
        EngineLoop.Run(wait);
    }

    static GameObject Find(string name)
    {
        return Scenes.Find(name);
    }

    static void Walk(string zone)
    {
        // The player is moved by setting its position, and the 0.1 s run gives the engine a frame
        // to notice it entering or leaving a zone, which shows or hides that zone's buttons.
        gm.player.position = Find(zone).transform.position;
        EngineLoop.Run(0.1f);
    }

    static void Press(string button)
    {
        MenuTests.Press(button);
    }

    // Carries the level's pick-up to its drop point.
    static void Carry()
    {
        Walk("PickPoint");
        Press("ActionBtn");
        // Two seconds lets the pick-up finish before moving on; the carrying test checks the new
        // parent and arrow target only after this wait.
        EngineLoop.Run(2f);
        Walk("DropPoint");
        Press("ActionBtn");
    }

    // Stands with the weapon on the target and swings, then waits out the 1 s between hits.
    static void Hit(string target, float wait = 1f)
    {
        gm.player.position = Find(target).transform.position - new Vector3(0, 0, 1f);
        // The 0.04 s run lets the new position register before the swing.
        EngineLoop.Run(0.04f);
        Press("AttackBtn");
        // A wait under 1 s makes the next Hit fall inside the gap between hits, so that swing does
        // nothing.
        EngineLoop.Run(wait);
    }

    static void Equip()
    {
        Press("EquipBtn");
        // The attack button and weapon are checked only after this 1.1 s wait.
        EngineLoop.Run(1.1f);
    }

    static bool Won()
    {
        return gm.gameWinDailog.gameObject.activeSelf;
    }

    [Fact]
    public void LevelStartPlacesThePlayerAndHandsOverAfterTheIntro()
    {
        // At 0.1 s the test is still inside level 0's intro: the level camera, mission text,
        // balloons and skip button are up, and the player camera Cam1 is off.
        Level(0, 0.1f);
        Assert.Equal(Vector3.zero, gm.player.position);
        Assert.True(Find("Level 0").activeSelf);
        Assert.True(gm.LevelCams[0].activeSelf);
        Assert.Equal(gm.TaskInfo[0], Find("Mission Text").GetComponent<Text>().text);
        Assert.True(gm.QuestionBoy.activeSelf && gm.LeftRightBaloon.activeSelf && gm.skipBtn.activeSelf);
        Assert.True(PlayerConditioner.instance.Arrow.activeSelf);
        Assert.False(gm.Cam1.activeSelf);

        // Six seconds more passes the end of the intro: Cam1 takes over, the level camera turns
        // off and the on-screen controls are enabled. One second after that, MissionBrief is
        // cleared.
        EngineLoop.Run(6f);
        Assert.True(gm.Cam1.activeSelf);
        Assert.False(gm.Cam2.activeSelf);
        Assert.False(gm.LevelCams[0].activeSelf);
        Assert.True(gm.PlayerControls.GetComponent<Image>().enabled);
        EngineLoop.Run(1f);
        Assert.False(gm.MissionBrief);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void EachLevelHasItsOwnSetUp()
    {
        // Each Level call reloads the scene, so each assertion sees one level's setup only. Level
        // 6 is the night level, with the night skybox and the destroyed village instead of the
        // normal one, and level 9 has no skip button.
        Level(1, 0.1f);
        Assert.True(gm.QuestionChacha.activeSelf);
        Level(2, 0.1f);
        Assert.True(gm.QuestionGirl.activeSelf);
        Assert.False(PlayerConditioner.instance.Arrow.activeSelf);
        Level(3, 0.1f);
        Assert.True(gm.FireStone1.activeSelf && gm.FireStone2.activeSelf);
        Level(5, 0.1f);
        Assert.False(gm.OtherPeople.activeSelf);
        Level(6, 0.1f);
        Assert.Same(gm.NightSky, RenderSettings.skybox);
        Assert.False(gm.DLight.gameObject.activeSelf || gm.village.activeSelf || gm.OtherPeople.activeSelf);
        Assert.True(gm.DestryedVillage.activeSelf);
        Level(8, 0.1f);
        Assert.True(gm.Cottage.activeSelf);
        Assert.False(gm.OtherPeople.activeSelf);
        Level(9, 0.1f);
        Assert.False(gm.skipBtn.activeSelf);
    }

    [Fact]
    public void PauseResumeControlsAndMenu()
    {
        Level(0);
        Press("Pause");
        // Pausing sets both time scale and audio volume to 0. The Controls page's Back button
        // brings time back to 1, and volume is checked at 1 only after Resume.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(gm.pauseDailog.gameObject.activeSelf);
        Press("Controls");
        Assert.True(gm.controllsDailog.gameObject.activeSelf);
        Press("Controls Back");
        Assert.Equal(1, Time.timeScale);
        Press("Resume");
        Assert.Equal(1, AudioListener.volume);
        Assert.False(gm.pauseDailog.gameObject.activeSelf);

        Press("Pause");
        Press("Menu");
        // The return to MainMenu falls between 2.4 s and 2.6 s after Menu is pressed; the two runs
        // check both sides of that moment.
        EngineLoop.Run(2.4f);
        Assert.Equal("Game Play", SceneManager.GetActiveScene().name);
        EngineLoop.Run(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelCompleteScoresUnlocksAndMovesOn()
    {
        Level(5);
        // UnlockedLevel is set after the load. Reaching Destination shows the level-up particles,
        // and the win dialog follows within 2 s.
        PlayerPrefs.SetInt("UnlockedLevel", 5);
        Walk("Destination");
        Assert.True(PlayerConditioner.instance.LevelUpParticles.activeSelf);
        EngineLoop.Run(2f);
        Assert.True(Won() && Find("Next").activeSelf);
        // A first clear of level 5 scores 400 and raises UnlockedLevel from 5 to 6.
        Assert.Equal(400, PlayerPrefs.GetInt("Points"));
        Assert.Equal(6, PlayerPrefs.GetInt("UnlockedLevel"));

        Press("Restart");
        // Nine seconds covers the reload and the intro again. The replay takes Points from 400 to
        // 600 and leaves UnlockedLevel at 6, so clearing a level twice doesn't unlock a second
        // one.
        EngineLoop.Run(9f);
        Assert.Equal(5, PlayerPrefs.GetInt("CurentLevel"));
        Walk("Destination");
        EngineLoop.Run(2f);
        Assert.Equal(600, PlayerPrefs.GetInt("Points"));
        Assert.Equal(6, PlayerPrefs.GetInt("UnlockedLevel"));

        Press("Next");
        EngineLoop.Run(2.6f);
        Assert.Equal(6, PlayerPrefs.GetInt("CurentLevel"));
        Assert.True(Find("Level 6").activeSelf);
    }

    [Fact]
    public void SkipMovesOnOnlyOnline()
    {
        Level(0);
        Press("Skip");
        Assert.True(gm.skipSureDailog.activeSelf);
        // With no network, Skip Yes leaves CurentLevel at 0. The skip dialog is then opened by
        // hand to check that its No Video OK button closes it.
        Application.internetReachability = NetworkReachability.NotReachable;
        Press("Skip Yes");
        EngineLoop.Run(0.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("CurentLevel"));
        Press("Skip No");
        Assert.False(gm.skipSureDailog.activeSelf);
        gm.skipDailog.SetActive(true);
        Press("No Video OK");
        Assert.False(gm.skipDailog.activeSelf);

        // Any reachable network lets Skip Yes go straight on: level 1 is stored, unlocked and
        // shown.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Press("Skip");
        Press("Skip Yes");
        EngineLoop.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("CurentLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("UnlockedLevel"));
        Assert.True(Find("Level 1").activeSelf);
    }

    [Fact]
    public void ZonesShowTheirButtonsAndLeavingHidesThem()
    {
        Level(1);
        // Each zone shows its own button together with Baloon2; SpawnPoint 1 lies outside every
        // zone, so walking there hides them again.
        Walk("PickPoint");
        Assert.True(gm.ActionBtn.activeSelf && gm.Baloon2.activeSelf);
        Assert.Equal("Press to Use", Find("Baloon2 Text").GetComponent<Text>().text);
        Walk("SpawnPoint 1");
        Assert.False(gm.ActionBtn.activeSelf || gm.Baloon2.activeSelf);

        // ActionFinal starts with its collider off, so the test switches it on by hand.
        Find("ActionFinal").GetComponent<BoxCollider>().enabled = true;
        Walk("ActionFinal");
        Assert.True(gm.ActionFinalBtn2.activeSelf && gm.Baloon2.activeSelf);
        Walk("SpawnPoint 1");
        Assert.False(gm.ActionFinalBtn2.activeSelf);

        // Tagging the zone Finish changes the button it shows from ActionFinalBtn2 to
        // ActionFinalBtn.
        Find("ActionFinal").tag = "Finish";
        Walk("ActionFinal");
        Assert.True(gm.ActionFinalBtn.activeSelf);
        Walk("SpawnPoint 1");
        Assert.False(gm.ActionFinalBtn.activeSelf || gm.Baloon2.activeSelf);
    }

    [Fact]
    public void TheLastLevelsDestinationPlaysTheCutScene()
    {
        Level(9);
        Walk("Destination");
        // Timeline from reaching Destination: the black panel shows at once. By 3.5 s the panel,
        // player and Path are gone and Walker moves along +z. By 7 s the panel is black again and
        // Walker is hidden. By 10 s Festival shows, and by 14 s the win dialog shows, with Next
        // hidden.
        Assert.True(gm.BlackPanel.activeSelf);
        EngineLoop.Run(3.5f);
        Assert.False(gm.BlackPanel.activeSelf || gm.player.gameObject.activeSelf || Find("Path").activeSelf);
        Vector3 start = Find("Walker").transform.position;
        EngineLoop.Run(1f);
        Assert.True(Find("Walker").transform.position.z > start.z);
        EngineLoop.Run(2.5f);
        Assert.True(gm.BlackPanel.activeSelf);
        Assert.False(Find("Walker").activeSelf);
        EngineLoop.Run(3f);
        Assert.True(Find("Festival").activeSelf);
        Assert.False(Won());
        EngineLoop.Run(4f);
        Assert.True(Won());
        Assert.False(Find("Next").activeSelf);
    }

    [Fact]
    public void CarryingTurnsTheArrowToTheDropPointAndEndsTheLevel()
    {
        Level(0);
        Walk("PickPoint");
        Press("ActionBtn");
        EngineLoop.Run(2f);
        // Picking up puts PickPoint under the player's PickUpObjectHolder and points the arrow at
        // DropPoint. Dropping puts it under DropPoint, and the win comes between 2 s and 4 s after
        // the drop.
        Assert.Same(PlayerConditioner.instance.PickUpObjectHolder.transform, Find("PickPoint").transform.parent);
        Assert.Same(Find("DropPoint").transform, ArrowLookAt.instance.Target);
        Assert.True(Find("DropPoint").activeSelf && Find("DropPoint").GetComponent<BoxCollider>().enabled);
        Walk("DropPoint");
        Press("ActionBtn");
        EngineLoop.Run(2f);
        Assert.Same(Find("DropPoint").transform, Find("PickPoint").transform.parent);
        Assert.False(Won());
        EngineLoop.Run(2f);
        Assert.True(Won());
    }

    [Fact]
    public void FishingCatchesAFishThenCompletes()
    {
        Level(4);
        Walk("Use");
        Press("ActionBtn");
        // Using the spot hands the player a rod and turns off the on-screen controls. A fish shows
        // by 6 s, and the win comes between 6 s and 10 s.
        Assert.True(PlayerConditioner.instance.FishingRod.activeSelf && Find("Fishing Spot").activeSelf);
        Assert.False(gm.PlayerControls.GetComponent<Image>().enabled);
        EngineLoop.Run(6f);
        Assert.True(Find("Fish").activeSelf);
        Assert.False(Won());
        EngineLoop.Run(4f);
        Assert.True(Won());
    }

    [Fact]
    public void FireMeatAndCookingInThreeSteps()
    {
        Level(3);
        Walk("UseFire");
        Press("ActionBtn");
        // Each of the three steps moves the arrow. Lighting the fire shows level camera 3 for
        // under 3 s before the flame appears. Taking the meat at PickIt fills the meat bowl.
        // Putting it at PutPlace empties the bowl into Cooking Meat, and the win follows within 3
        // s.
        Assert.Equal("Now Get Meat and place here.", Find("Mission Text").GetComponent<Text>().text);
        Assert.True(gm.LevelCams[3].activeSelf && Find("PickIt").activeSelf);
        Assert.Same(Find("PickIt").transform, ArrowLookAt.instance.Target);
        EngineLoop.Run(3f);
        Assert.True(Find("Flame").activeSelf && gm.PlayerControls.GetComponent<Image>().enabled);
        Assert.False(gm.LevelCams[3].activeSelf);

        Walk("PickIt");
        Press("ActionBtn");
        Assert.True(PlayerConditioner.instance.meatBowl.activeSelf);
        Assert.Same(Find("PutPlace").transform, ArrowLookAt.instance.Target);
        Walk("PutPlace");
        Press("ActionBtn");
        Assert.True(Find("Cooking Meat").activeSelf);
        Assert.False(PlayerConditioner.instance.meatBowl.activeSelf);
        EngineLoop.Run(3f);
        Assert.True(Won());
    }

    [Fact]
    public void FinalActionCompletesLevelOneAndHammersOnLevelSeven()
    {
        Level(1);
        Carry();
        // Five seconds after Carry, the final action completes level 1 with Result 1.2. On level 7
        // the same path doesn't win yet: the final action brings out the hammer, a marker shows by
        // 4.6 s and the win follows within 2 s more.
        EngineLoop.Run(5f);
        Walk("ActionFinal");
        Press("ActionFinalBtn2");
        Assert.True(Find("Result 1.2").activeSelf);

        Level(7);
        Carry();
        EngineLoop.Run(5f);
        Assert.False(Won());
        Walk("ActionFinal");
        Press("ActionFinalBtn2");
        Assert.True(PlayerConditioner.instance.Hammer.activeSelf);
        EngineLoop.Run(4.6f);
        Assert.True(Find("ActionFinal Marker").activeSelf);
        EngineLoop.Run(2f);
        Assert.True(Won());
    }

    [Fact]
    public void HuntingKillsTheAnimalAndItsMeatIsCarriedHome()
    {
        Level(2);
        Equip();
        Assert.True(gm.AttackBtn.activeSelf && PlayerConditioner.instance.EquipedWeapon.activeSelf);
        Hit("Deer");
        // Each counted hit lowers the fill bar by a quarter, so four kill: here 1 goes to 0.75.
        Assert.Equal(0.75f, Find("Deer Fill").GetComponent<Image>().fillAmount);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        // This swing counts, but the next one comes only 0.24 s after it, inside the 1 s gap, so
        // three swings leave 0.5 rather than 0.25.
        Hit("Deer", 0.2f);
        Hit("Deer");
        Assert.Equal(0.5f, Find("Deer Fill").GetComponent<Image>().fillAmount);
        Hit("Deer");
        // The player walks off at the killing swing; the meat still drops where the deer fell.
        Hit("Deer", 0f);
        Vector3 fell = Find("Deer").transform.position;
        gm.player.position = fell + new Vector3(6, 0, 0);
        EngineLoop.Run(1f);
        // A second after the kill, the deer plays Death and has lost its NavMeshAgent. By 3 s it
        // is destroyed, and a PickPoint clone takes its place to be carried home.
        Assert.True(Find("Deer").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"));
        Assert.Null(Find("Deer").GetComponent<NavMeshAgent>());
        EngineLoop.Run(2f);
        Assert.False(Find("Deer"));
        Assert.Equal(fell, GameObject.Find("PickPoint(Clone)").transform.position);

        // Standing on the spot where the deer fell shows ActionBtn for the meat.
        gm.player.position = fell;
        EngineLoop.Run(0.1f);
        Assert.True(gm.ActionBtn.activeSelf);
        Press("ActionBtn");
        EngineLoop.Run(2f);
        Walk("DropPoint");
        Press("ActionBtn");
        EngineLoop.Run(4f);
        Assert.True(Won());
    }

    [Fact]
    public void AHitWolfTurnsOnThePlayerAndLosesItsBiteWhenItDies()
    {
        Level(2);
        Equip();
        Hit("Wolf");
        // One hit sets the wolf's AnimalAI2 Target to the player. After four hits, AttackPoint has
        // lost both its EnemyAttack and its BoxCollider.
        Assert.Same(gm.player, Find("Wolf").GetComponent<AnimalAI2>().Target);
        Hit("Wolf");
        Hit("Wolf");
        Hit("Wolf");
        EngineLoop.Run(0.1f);
        Assert.Null(Find("AttackPoint").GetComponent<EnemyAttack>());
        Assert.Null(Find("AttackPoint").GetComponent<BoxCollider>());
    }

    [Fact]
    public void StonesAndTreesDropTheirItem()
    {
        Level(5);
        Equip();
        // Four hits break each of Stone and Tree. The object is destroyed and its item is shown
        // with no parent, so the item isn't destroyed along with it.
        for (int i = 0; i < 4; i++)
        {
            Hit("Stone");
        }
        Assert.True(Find("Stones Item").activeSelf);
        Assert.Null(Find("Stones Item").transform.parent);
        Assert.False(Find("Stone"));
        Assert.NotNull(GameObject.Find("RockHit(Clone)"));
        for (int i = 0; i < 4; i++)
        {
            Hit("Tree");
        }
        Assert.True(Find("Tree Item").activeSelf);
        Assert.False(Find("Tree"));
    }

    [Fact]
    public void KillingTheLeaderStartsTheFollowersAndEndsTheLevel()
    {
        Level(6);
        Equip();
        for (int i = 0; i < 4; i++)
        {
            Hit("Leader");
        }
        // Four hits on Leader remove the sword and EnemyAi and stop the battle music. Within 1 s
        // Raider 1's OtherEnemyNav is running and moves it along +x, and the win follows within 3
        // s.
        Assert.False(Find("Sword"));
        Assert.Null(Find("Leader").GetComponent<EnemyAi>());
        Assert.False(Find("Battle Music").GetComponent<AudioSource>().enabled);
        Vector3 start = Find("Raider 1").transform.position;
        EngineLoop.Run(1f);
        Assert.True(Find("Raider 1").GetComponent<OtherEnemyNav>().enabled);
        Assert.True(Find("Raider 1").transform.position.x > start.x);
        EngineLoop.Run(2f);
        Assert.True(Won());
    }

    [Fact]
    public void TheWolfsBitesEndTheGame()
    {
        Level(2);
        Equip();
        Hit("Wolf");
        // Each round moves the player 10 units along x and waits 4 s for the wolf to close in and
        // bite. There are at most eight rounds, and the loop stops as soon as the game over dialog
        // shows.
        for (int i = 0; i < 8 && !gm.gameOverDailog.gameObject.activeSelf; i++)
        {
            gm.player.position += new Vector3(10, 0, 0);
            EngineLoop.Run(4f);
        }
        Assert.True(gm.gameOverDailog.gameObject.activeSelf);
        // Game over slows time to 0.001 rather than stopping it.
        Assert.Equal(0.001f, Time.timeScale);
    }
}
