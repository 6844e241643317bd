// Does the part of Unity's scene files: builds the game's three scenes in code, with the objects,
// tags, layers, components, inspector fields and button wiring that the scripts read.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Velnotia.MoreAppsPage;

public static class Scenes
{
    /// <summary>
    /// Every object made through Obj, listed under its name in creation order. Each scene builder
    /// clears it first, so it covers only the last built scene; names repeat across the ten level
    /// roots, as PickPoint and DropPoint do.
    /// </summary>
    static Dictionary<string, List<GameObject>> named = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Pairs each scene name with the method that builds its objects.
    /// </summary>
    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenuScene);
        SceneManager.Register("LevelSelection", LevelSelectionScene);
        SceneManager.Register("Game Play", GamePlayScene);
    }

    // Host side: the object of that name that the last built scene holds; where levels share a
    // name, the one that is shown, or else the one whose parent is.
    public static GameObject Find(string name)
    {
        // The first listed object is the fallback; a later one replaces it when it is shown, or
        // when the pick so far is hidden and the later one's parent is shown, so among several
        // shown the last wins. Example: with only Level 1 shown, the hidden DropPoint of Level 0
        // is replaced by the hidden DropPoint of Level 1, whose parent is shown. A name never made
        // throws KeyNotFoundException.
        GameObject found = named[name][0];
        foreach (GameObject go in named[name])
        {
            Transform p = go.transform.parent;
            if (go.activeInHierarchy || (!found.activeInHierarchy && p != null && p.gameObject.activeInHierarchy))
            {
                found = go;
            }
        }
        return found;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true, float x = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // Set after parenting, so x and z are offsets from the parent; y is always 0.
        go.transform.localPosition = new Vector3(x, 0, z);
        go.SetActive(active);
        // A repeated name is added to the same list, not replacing the earlier object.
        if (!named.ContainsKey(name))
        {
            named[name] = new List<GameObject>();
        }
        named[name].Add(go);
        return go;
    }

    static GameObject Btn(string name, UnityAction click, Transform parent = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        // The listener is the given delegate, often a method of a script built just before, such
        // as MainMenu.Play.
        go.AddComponent<Button>().onClick.AddListener(click);
        return go;
    }

    // A trigger zone with its tag; a marker as child 0.
    static GameObject Zone(string name, string tag, Transform parent, float x, bool active = true, bool on = true)
    {
        GameObject go = Obj(name, parent, active, x);
        go.tag = tag;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 2, 2);
        // active hides the whole zone, on only its trigger, so a zone can be shown yet not react
        // to the player, as the drop and final zones of the levels are built.
        box.enabled = on;
        Obj(name + " Marker", go.transform);
        return go;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A target with a health bar at child 0/child 0 and a solid collider.
    static GameObject Target(string name, string tag, Transform parent, float x, bool box = true)
    {
        GameObject go = Obj(name, parent, true, x);
        go.tag = tag;
        // box false leaves the collider to the caller; the leader of level 6 takes a capsule
        // instead.
        if (box)
        {
            go.AddComponent<BoxCollider>();
        }
        GameObject bar = Obj(name + " Health", go.transform);
        // The fill is the bar's only child and starts hidden.
        Obj(name + " Fill", bar.transform, false).AddComponent<Image>();
        return go;
    }

    static void Set(object target, string field, object value)
    {
        // Reaches public and non-public instance fields, for inspector fields a script keeps
        // private; a wrong field name makes GetField return null and the SetValue call then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    static void MainMenuScene()
    {
        // Clears the register so Find sees only this scene's objects.
        named.Clear();
        // The MainCamera tag is what Unity's Camera.main looks for.
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        GameObject menu = Obj("MainMenu");
        menu.AddComponent<AudioSource>();
        MainMenu script = menu.AddComponent<MainMenu>();
        // Loading starts hidden; LoadingText is its child, so it shows only with it.
        script.loading = Obj("Loading", null, false);
        script.LoadingText = Label("LoadingText", script.loading.transform);
        Btn("Play", script.Play);
        Btn("More Games", script.MoreGames);
        Btn("Rate Us", script.RateUs);
        Obj("BundleIdList").AddComponent<BundleIdList>();

        GameObject inhouse = Obj("InHouse", null, false);
        ItemLoader loader = inhouse.AddComponent<ItemLoader>();
        // MoreAppsHandler.updateUI reads IosApps on iPhone and AndroidApps elsewhere and builds
        // each store link from AppId, so these ids follow each store's form.
        loader.AndroidApps = new[] { App("Farm Days", "com.example.farmdays"), App("River Boat", "com.example.riverboat"), App("Hill Run", "com.example.hillrun") };
        loader.IosApps = new[] { App("Farm Days", "1000000001"), App("Hill Run", "1000000002") };
        GameObject item = EngineLoop.Prefab(Obj("Item"));
        ItemView view = item.AddComponent<ItemView>();
        item.AddComponent<Image>();
        view.icon = Obj("Icon", item.transform).AddComponent<Image>();
        view.appName = Label("Name", item.transform);
        view.btn = Obj("Get", item.transform).AddComponent<Button>();
        MoreAppsScrollController list = inhouse.AddComponent<MoreAppsScrollController>();
        // Private fields, set by name; the item prefab is passed as its Image component, not the
        // GameObject.
        Set(list, "_itemPrefab", item.GetComponent<Image>());
        Set(list, "_fitter", Obj("Content", inhouse.transform).AddComponent<ContentSizeFitter>());
        MoreAppsHandler handler = inhouse.AddComponent<MoreAppsHandler>();
        handler.loader = loader;
        handler.scrollController = list;

        GameObject opener = Obj("MoreApps", null, false);
        // The opener starts hidden and holds the reference to InHouse; the More Apps button only
        // shows the opener.
        opener.AddComponent<MainMenuIH>().inhouse = inhouse;
        Btn("More Apps", () => opener.SetActive(true));
        // Close sits under InHouse but hides the opener, not InHouse itself.
        Btn("Close", () => opener.SetActive(false), inhouse.transform);
    }

    static ItemLoader.ItemElement App(string name, string id)
    {
        // Each entry gets a new, empty Sprite as its icon.
        return new ItemLoader.ItemElement { AppIcon = new Sprite(), AppName = name, AppId = id };
    }

    static void LevelSelectionScene()
    {
        named.Clear();
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        LevelSelection script = Obj("LevelSelection").AddComponent<LevelSelection>();
        script.loading = Obj("Loading", null, false);
        script.LoadingText = Label("LoadingText", script.loading.transform);
        // Buttons is a child of the levels root, so hiding that root hides every level button.
        script.levels = Obj("Levels").transform;
        Transform buttons = Obj("Buttons", script.levels).transform;
        for (int i = 0; i < 10; i++)
        {
            // A copy per pass: a lambda capturing i itself would share the one loop variable and
            // see 10 once the loop ends.
            int level = i;
            // All ten start non-interactable. For i 0 the button is named Level 1 and calls
            // PlayLevel(0).
            Btn("Level " + (i + 1), () => script.PlayLevel(level), buttons).GetComponent<Button>().interactable = false;
        }
        Btn("Back", script.BackButton);
    }

    static void GamePlayScene()
    {
        named.Clear();
        GameManager gm = Obj("GameManager").AddComponent<GameManager>();
        // Cam1 starts hidden and carries the MainCamera tag; PlayerCam points at the same object.
        gm.Cam1 = Obj("Cam1", null, false);
        gm.Cam1.AddComponent<Camera>().tag = "MainCamera";
        gm.Cam2 = Obj("Cam2");
        gm.Cam2.AddComponent<Camera>();
        gm.PlayerCam = gm.Cam1;
        // Ten level cameras, indexed 0 to 9 like the level roots, all hidden.
        gm.LevelCams = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gm.LevelCams[i] = Obj("LevelCam " + i, null, false);
            gm.LevelCams[i].AddComponent<Camera>();
        }
        // The component is added disabled, and Unity calls OnEnable only for an enabled component,
        // so showing LevelCam 3 alone does not start its three-second switch-off.
        gm.LevelCams[3].AddComponent<CamFalse3s>().enabled = false;

        gm.DirectionLight = Obj("Directional Light");
        gm.DLight = gm.DirectionLight.AddComponent<Light>();
        gm.DaySky = new Material { name = "DaySky" };
        gm.NightSky = new Material { name = "NightSky" };
        RenderSettings.skybox = gm.DaySky;
        gm.village = Obj("Village");
        gm.DestryedVillage = Obj("Destroyed Village", null, false);
        gm.Cottage = Obj("Cottage", null, false);
        gm.OtherPeople = Obj("Other People");
        gm.QuestionBoy = Obj("Boy", null, false);
        gm.QuestionGirl = Obj("Girl", null, false);
        gm.QuestionChacha = Obj("Uncle", null, false);
        gm.FireStone1 = Obj("Fire Stone 1", null, false);
        gm.FireStone2 = Obj("Fire Stone 2", null, false);
        gm.RockHitParticles = EngineLoop.Prefab(Obj("RockHit"));
        gm.WoodHitParticles = EngineLoop.Prefab(Obj("WoodHit"));
        gm.BloodFx = EngineLoop.Prefab(Obj("Blood"));
        // The meat prefab is a zone named PickPoint tagged Action, so it shares Find's PickPoint
        // list with the level zones.
        gm.Meat = EngineLoop.Prefab(Zone("PickPoint", "Action", null, 0));

        // The canvas: dialogs, buttons and balloons.
        Transform canvas = Obj("Canvas").transform;
        gm.PlayerControls = Obj("PlayerControls", canvas);
        // The Image is disabled at the start; Program reads this flag after the intro.
        gm.PlayerControls.AddComponent<Image>().enabled = false;
        // EnemyAttack takes its damage off this fillAmount on each touch of the player and ends
        // the game at 0 or below.
        gm.PlayerFill = Obj("PlayerFill", canvas).AddComponent<Image>();
        gm.loading = Obj("Loading", canvas, false).transform;
        gm.pauseDailog = Obj("Pause Dialog", canvas, false).transform;
        gm.gameOverDailog = Obj("GameOver Dialog", canvas, false).transform;
        gm.gameWinDailog = Obj("Win Dialog", canvas, false).transform;
        gm.controllsDailog = Obj("Controls Dialog", canvas, false).transform;
        gm.skipSureDailog = Obj("Skip Sure Dialog", canvas, false);
        gm.skipDailog = Obj("No Video Dialog", canvas, false);
        gm.BlackPanel = Obj("BlackPanel", canvas, false);
        gm.skipBtn = Btn("Skip", gm.SkipOpen, canvas, false);
        // Skip Yes and Skip No are children of the skip dialog, so they show only with it.
        Btn("Skip Yes", gm.SkipYes, gm.skipSureDailog.transform);
        Btn("Skip No", gm.SkipClose, gm.skipSureDailog.transform);
        Btn("No Video OK", gm.NoVideoOK, gm.skipDailog.transform);
        Btn("Pause", gm.Pause, canvas);
        Btn("Resume", gm.Resume, gm.pauseDailog);
        Btn("Menu", gm.Menu, gm.pauseDailog);
        Btn("Controls", gm.ControllsOn, gm.pauseDailog);
        Btn("Controls Back", gm.ControllsOff, gm.controllsDailog);
        // Restart is wired in both the win and the game-over dialog to the same method.
        Btn("Restart", gm.Restart, gm.gameWinDailog);
        gm.nextbtn = Btn("Next", gm.Next, gm.gameWinDailog);
        Btn("GameOver Restart", gm.Restart, gm.gameOverDailog);
        gm.ActionBtn = Btn("ActionBtn", gm.ActionFun, canvas, false);
        gm.ActionFinalBtn = Btn("ActionFinalBtn", gm.ActionFinalFun, canvas, false);
        gm.ActionFinalBtn2 = Btn("ActionFinalBtn2", gm.ActionFinalFun, canvas, false);
        gm.EquipBtn = Btn("EquipBtn", gm.WeaponEquip, canvas);
        gm.AttackBtn = Btn("AttackBtn", gm.Attack, canvas, false);
        gm.Baloon1 = Obj("Baloon1", canvas, false);
        gm.Baloon2 = Obj("Baloon2", canvas, false);
        // Its child 0 holds the balloon text that Program prints.
        Label("Baloon2 Text", gm.Baloon2.transform);
        gm.Baloon3 = Obj("Baloon3", canvas, false);
        gm.BoyBaloonText = Obj("BoyBaloonText", canvas, false);
        gm.LeftRightBaloon = Obj("LeftRightBaloon", canvas, false);
        gm.MissionBrief = Obj("MissionBrief", canvas);
        gm.MissionBrief2 = Obj("MissionBrief2", canvas);
        gm.MissionBrief2.AddComponent<Animator>();
        // The mission text sits under MissionBrief2, beside its Animator.
        Label("Mission Text", gm.MissionBrief2.transform);
        gm.Earnings = Label("Earnings", canvas);
        gm.GamePlayEarnings = Label("GamePlayEarnings", canvas);
        // Ten tasks, one per level root, in the same 0 to 9 order.
        gm.TaskInfo = new[]
        {
            "Take the water pot to the well.",
            "Bring the bricks to your uncle, then build the wall.",
            "Hunt for meat and bring it home.",
            "Light the fire and cook the meat.",
            "Catch a fish at the river.",
            "Break the stones, cut the trees and reach the field.",
            "Defeat the raiders' leader.",
            "Bring the planks and hammer the fence.",
            "Bring the beams and hammer the cottage.",
            "Walk to the festival.",
        };

        gm.player = Player().transform;
        gm.levels = Obj("Levels").transform;
        for (int i = 0; i < 10; i++)
        {
            // Every level root starts hidden under Levels.
            Level(i, Obj("Level " + i, gm.levels, false).transform, gm.player);
        }
    }

    static GameObject Player()
    {
        GameObject player = Obj("Player");
        // EnemyAttack reacts only to a collider tagged Player.
        player.tag = "Player";
        player.AddComponent<Animator>();
        BoxCollider body = player.AddComponent<BoxCollider>();
        body.isTrigger = true;
        body.size = new Vector3(0.5f, 2, 0.5f);
        PlayerConditioner pc = player.AddComponent<PlayerConditioner>();
        pc.Arrow = Obj("Arrow", player.transform, false);
        pc.Arrow.AddComponent<ArrowLookAt>();
        pc.PickUpObjectHolder = Obj("Holder", player.transform);
        pc.LevelUpParticles = Obj("LevelUpParticles", player.transform, false);
        pc.HoldedWeapon = Obj("HoldedWeapon", player.transform);
        // The blade sits 1.2 ahead on z and starts hidden; its trigger feeds AttackHit, which
        // records the last collider it touched.
        pc.EquipedWeapon = Obj("EquipedWeapon", player.transform, false, 0, 1.2f);
        BoxCollider blade = pc.EquipedWeapon.AddComponent<BoxCollider>();
        blade.isTrigger = true;
        pc.EquipedWeapon.AddComponent<AttackHit>();
        pc.FishingRod = Obj("FishingRod", player.transform, false);
        pc.meatBowl = Obj("MeatBowl", player.transform, false);
        pc.Hammer = Obj("Hammer", player.transform, false);
        return player;
    }

    static NavMeshAgent Agent(GameObject go, float speed)
    {
        // EnemyAi fetches the Animator beside the agent in Start, so each agent is given one.
        go.AddComponent<Animator>();
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        return agent;
    }

    // Each level root holds its children in the order that GameManager and PlayerConditioner look
    // them up; child 0 is the spawn point.
    static void Level(int n, Transform root, Transform player)
    {
        Obj("SpawnPoint " + n, root);
        // Levels 0, 1, 2, 7 and 8 share one layout: a DropPoint at x 20, hidden with its trigger
        // off, and a final zone at x 30, shown with its trigger off.
        if (n <= 2 || n == 7 || n == 8)
        {
            Zone("DropPoint", "Action", root, 20, false, false);
            // Levels 0 and 2 get an untagged zone named by number; 1, 7 and 8 get an ActionFinal
            // zone.
            GameObject zone = n == 0 || n == 2 ? Zone("Zone " + n, "Untagged", root, 30, true, false) : Zone("ActionFinal", "ActionFinal", root, 30, true, false);
            // Child 0 is the zone's marker, left shown for levels 0 to 2 and hidden for 7 and 8.
            zone.transform.GetChild(0).gameObject.SetActive(n < 7);
            // Two hidden results after the marker; for level 1 they are Result 1.1 and Result 1.2.
            for (int i = 1; i < 3; i++)
            {
                Obj("Result " + n + "." + i, zone.transform, false);
            }
            if (n != 2)
            {
                Zone("PickPoint", "Action", root, 10);
            }
            else
            {
                // Level 2 has no PickPoint; instead a deer at x -10 and a wolf at x -20 are made,
                // both with no Target set here, so AnimalAI2 lets them wander.
                Agent(Target("Deer", "Animal", root, -10), 1).gameObject.AddComponent<AnimalAI2>();
                GameObject wolf = Target("Wolf", "Animal", root, -20);
                // The agent halts 1.2 short of its destination; the AttackPoint sits 1.5 ahead on
                // z.
                Agent(wolf, 1).stoppingDistance = 1.2f;
                AnimalAI2 ai = wolf.AddComponent<AnimalAI2>();
                ai.AttackPoint = Obj("AttackPoint", wolf.transform, true, 0, 1.5f);
                BoxCollider bite = ai.AttackPoint.AddComponent<BoxCollider>();
                bite.isTrigger = true;
                ai.AttackPoint.AddComponent<EnemyAttack>();
            }
        }
        else if (n == 3)
        {
            Zone("UseFire", "Action", root, 10);
            // PutPlace is shown with its trigger off; Flame and Cooking Meat wait hidden beside
            // Wood.
            Transform put = Zone("PutPlace", "Action", root, 20, true, false).transform;
            Obj("Wood", put);
            Obj("Flame", put, false);
            Obj("Cooking Meat", put, false);
            // PickIt is hidden but keeps its trigger on.
            Zone("PickIt", "Action", root, 30, false);
        }
        else if (n == 4)
        {
            Obj("River", root);
            Obj("Dock", root);
            Obj("Fishing Spot", root, false);
            // Fish is a hidden child of Catch, which is shown.
            Obj("Fish", Obj("Catch", root).transform, false);
            Zone("Use", "Action", root, 10);
        }
        else if (n == 5)
        {
            foreach (string tag in new[] { "Stones", "Tree" })
            {
                // Stones gives a Stone at x 10, Tree a Tree at x 20.
                GameObject target = Target(tag == "Stones" ? "Stone" : "Tree", tag, root, tag == "Stones" ? 10 : 20);
                // The item is child 1, after the health bar.
                Obj(tag + " Item", target.transform, false);
            }
            Zone("Destination", "Destination", root, 40);
        }
        else if (n == 6)
        {
            Transform enemies = Obj("Enemies", root).transform;
            Obj("Battle Music", root).AddComponent<AudioSource>();
            // box false, so the leader's only collider is the capsule added next.
            GameObject leader = Target("Leader", "Enemy", enemies, 15, false);
            leader.AddComponent<CapsuleCollider>();
            // EnemyAi swings when within this stoppingDistance of the player, so 1.5 is both where
            // the agent halts and its reach.
            Agent(leader, 2).stoppingDistance = 1.5f;
            GameObject sword = Obj("Sword", leader.transform, true, 0, 1.5f);
            BoxCollider edge = sword.AddComponent<BoxCollider>();
            edge.isTrigger = true;
            sword.AddComponent<EnemyAttack>();
            leader.AddComponent<EnemyAi>().Sword = sword;
            Transform hill = Obj("Hill", root, true, 60).transform;
            // Two raiders at x 15, z 3 and 6, with agent and OtherEnemyNav both off; the script
            // sets a destination only while the agent is on.
            for (int i = 1; i <= 2; i++)
            {
                GameObject follower = Obj("Raider " + i, enemies, true, 15, 3 * i);
                Agent(follower, 2).enabled = false;
                OtherEnemyNav nav = follower.AddComponent<OtherEnemyNav>();
                nav.destination = hill;
                nav.enabled = false;
            }
        }
        else
        {
            // Only level 9 reaches here.
            Obj("Path", root);
            Obj("Gate", root);
            Obj("Crowd", root);
            // Walker is hidden and its Move script disabled, so it stays still until both are
            // turned on.
            Obj("Walker", root, false).AddComponent<Move>().enabled = false;
            Obj("Festival", root, false);
            Zone("Destination", "Destination", root, 40);
        }
    }
}
