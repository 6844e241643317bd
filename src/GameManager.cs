/*
 * Runs one gameplay scene whose level index comes from the "CurentLevel" PlayerPrefs key. Awake
 * publishes the instance and reads the index. Start moves the player to that level's spawn point,
 * activates the level and switches the props, cameras and lighting for that level. Button handlers
 * then act on whatever PlayerConditioner.instance.ColInfo or AttackHit.instance.colInfo currently
 * holds, matched by name or tag, and use child indices of the active level root as targets. Task
 * chains end by invoking LevelCompletefunction. Dialogs pause or resume play through
 * Time.timeScale, and scene reloads go through the Loading coroutine or SceneManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last GameManager to wake is the one other scripts reach.
    /// </summary>
    public static GameManager instance;
    public Transform pauseDailog;
    public GameObject DirectionLight;
    public Transform gameOverDailog, gameWinDailog, controllsDailog;
    public GameObject QuestionBoy, QuestionGirl, QuestionChacha, OtherPeople, skipSureDailog, RockHitParticles, WoodHitParticles, BloodFx, Meat, Cam1, Cam2, PlayerControls;
    public GameObject Cottage, skipDailog, BlackPanel, village, DestryedVillage, FireStone1, FireStone2, PlayerCam;
    public Transform loading;
    public GameObject skipBtn, nextbtn, ActionBtn, EquipBtn, AttackBtn, ActionFinalBtn, ActionFinalBtn2;
    public GameObject Baloon1, Baloon2, Baloon3, MissionBrief, MissionBrief2;
    public GameObject BoyBaloonText;
    public GameObject LeftRightBaloon;
    public GameObject[] LevelCams;
    public Transform player, levels;
    public Material carMat, DaySky, NightSky;
    public Image PlayerFill;
    public Light DLight;
    GameObject Speed;
    [HideInInspector]
    public bool holding;
    public Text Earnings, GamePlayEarnings;
    /// <summary>
    /// Copied from PlayerPrefs in Awake and used to index LevelCams, TaskInfo and the children of
    /// levels, so each of those needs an entry for every level index in use.
    /// </summary>
    private int currentLevel = 0;
    private bool GameOverOnce = true;
    /// <summary>
    /// Seconds since the last damaging swing, grown every frame in Update. A swing removes health
    /// only when this is at least 1, so two swings 0.4 s apart deal damage once.
    /// </summary>
    float AttackDelay;
    /// <summary>
    /// Where an animal died on level 2, kept so MeatSpawn can use it later.
    /// </summary>
    Vector3 MeatPoint;
    public string[] Tasks;
    /// <summary>
    /// Indexed by currentLevel in Start to fill the mission text.
    /// </summary>
    public string[] TaskInfo;
    public string[] BoyBaloonTask;
    private Animator anim, MissionAnim;
    int PlantPlaced;
    AsyncOperation asynLoading;

    public void Awake()
    {
        instance = this;
        // A missing key reads as 0, which starts the first level.
        currentLevel = PlayerPrefs.GetInt("CurentLevel");
    }
    // Start is called before the first frame update
    public void Start()
    {


        // Each child of levels is a level root. Its child 0 is the spawn point, and children 1 to
        // 4 serve as task targets in the action handlers below.
        player.position = levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(0).position;
        player.rotation = levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(0).rotation;
        levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).gameObject.SetActive(true);

        // Skipping is offered only when ads are on and the level is not index 9, the last one,
        // since Next and SkipYes never go past 9.
        if (PlayerPrefs.GetInt("isAdsoff") == 0 && PlayerPrefs.GetInt("CurentLevel") != 9)
        {
            skipBtn.SetActive(true);
        }

        // Level 0 also shows the left/right hint balloon.
        if (currentLevel == 0)
        {
            LeftRightBaloon.SetActive(true);
        }

        anim = player.GetComponent<Animator>();
        MissionAnim = MissionBrief2.GetComponent<Animator>();

        // MissionBrief2 animates in with the goal text, and MissionBrief is destroyed 7 s after
        // Start.
        MissionAnim.SetBool("MissionAnim", true);
        Destroy(MissionBrief, 7);

        //SetGoal to text 
        MissionBrief2.transform.GetChild(0).GetComponent<Text>().text = TaskInfo[currentLevel] + "";

        // Levels 2 and 5 start without the guide arrow.
        if (currentLevel != 2 && currentLevel != 5)
        {
            player.GetComponent<PlayerConditioner>().Arrow.SetActive(true);
        }

        if (currentLevel == 0)
        {
            QuestionBoy.SetActive(true);
        }
        else if (currentLevel == 1)
        {
            QuestionChacha.SetActive(true);
        }
        else if (currentLevel == 2)
        {
            QuestionGirl.SetActive(true);
        }

        if (currentLevel == 3)
        {
            FireStone1.SetActive(true);
            FireStone2.SetActive(true);
        }

        // The level's intro camera stays on until StartStuff turns it off 6 s later.
        LevelCams[currentLevel].SetActive(true);
        if (currentLevel == 5)
        {
            OtherPeople.SetActive(false);
        }

        // Invoke uses scaled time, so a pause during the intro delays StartStuff.
        Invoke("StartStuff", 6);

        //LEVEL-7
        if (currentLevel == 6)
        {
            // Night setup: night skybox, directional light off, flat grey ambient light, and the
            // intact village swapped for its destroyed version.
            RenderSettings.skybox = NightSky;
            DLight.gameObject.SetActive(false);
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientSkyColor = Color.grey;

            village.SetActive(false);
            DestryedVillage.SetActive(true);
            OtherPeople.SetActive(false);
        }

        if(currentLevel >= 6)
        {
            OtherPeople.SetActive(false);
        }
        if(currentLevel == 8)
        {
            Cottage.SetActive(true);
        }
    }

    /// <summary>
    /// Ends the intro by switching to Cam1, turning the touch-control image back on and hiding the
    /// level's intro camera.
    /// </summary>
    void StartStuff()
    {
        Cam1.SetActive(true);
        Cam2.SetActive(false);

        PlayerControls.GetComponent<Image>().enabled = true;

        LevelCams[currentLevel].SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        AttackDelay += Time.deltaTime;

        if (asynLoading != null)
        {
        }
    }

    /// <summary>
    /// Leads to the "Game Play" scene load, which reads "CurentLevel" again, so Next only has to
    /// change that key before calling here.
    /// </summary>
    public void Restart()
    {
        Time.timeScale = 1;
        StartCoroutine(Loading("Game Play"));
    }

    public void ControllsOn()
    {
        // Freezes the game while the controls dialog is open. ControllsOff restores normal speed.
        Time.timeScale = 0;
        controllsDailog.gameObject.SetActive(true);
    }
    public void ControllsOff()
    {
        Time.timeScale = 1;
        controllsDailog.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pays 200 points per completion. If the key is missing it is first set to 200, so the first
    /// win leaves 400. An existing 600 becomes 800.
    /// </summary>
    public void LevelCompletefunction()
    {
        if (!PlayerPrefs.HasKey("Points"))
        {
            PlayerPrefs.SetInt("Points", 200);
        }
        PlayerPrefs.SetInt("Points", PlayerPrefs.GetInt("Points") + 200);

        // Unlocking advances only when the furthest unlocked level is won. With level 3 current
        // and 3 unlocked, it becomes 4. Replaying level 1 leaves it at 3.
        if (PlayerPrefs.GetInt("CurentLevel") == PlayerPrefs.GetInt("UnlockedLevel"))
        {
            PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
        }
        LevelCompleteStuff();
    }
    void LevelCompleteStuff()
    {
        // Level 9 is the last one, so the win dialog there has no Next button.
        if (PlayerPrefs.GetInt("CurentLevel") == 9)
        {
            nextbtn.SetActive(false);
        }
        gameWinDailog.gameObject.SetActive(true);
        Time.timeScale = 1;
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        AddsCalling.AllAds();
    }

    public void Next()
    {
        // Cancels any pending Invoke of Next so the level cannot advance a second time.
        CancelInvoke("Next");

        // Capped at 9, so Next on the last level reloads that same level.
        if (PlayerPrefs.GetInt("CurentLevel") < 9)
        {
            PlayerPrefs.SetInt("CurentLevel", PlayerPrefs.GetInt("CurentLevel") + 1);
        }
        Restart();
    }

    public void Pause()
    {
        // Mutes all audio through the listener. Resume and Menu set the volume back to 1.
        AudioListener.volume = 0;
        Time.timeScale = 0;
        pauseDailog.gameObject.SetActive(true);
        AddsCalling.AllAds();
    }

    public void Resume()
    {
        AudioListener.volume = 1;
        Time.timeScale = 1;
        pauseDailog.gameObject.SetActive(false);
    }

    public void Menu()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
        loading.gameObject.SetActive(true);
        StartCoroutine(Loading("MainMenu"));
    }

    public void GameOver()
    {
        gameOverDailog.gameObject.SetActive(true);
        // Slows the game almost to a stop instead of setting it to 0. Restart and Loading set it
        // back to 1.
        Time.timeScale = 0.001f;
        AddsCalling.AllAds();
    }

    public void SkipOpen()
    {
        skipSureDailog.SetActive(true);
    }

    public void SkipClose()
    {
        skipSureDailog.SetActive(false);
    }

   

    public void NoVideoOK()
    {
        skipDailog.SetActive(false);
    }

    /// <summary>
    /// Does nothing when there is no network. Otherwise it moves to the next level below 9 and
    /// raises UnlockedLevel by one whatever its value, then reloads the active scene at once
    /// without the Loading delay.
    /// </summary>
    public void SkipYes()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (PlayerPrefs.GetInt("CurentLevel") < 9)
            {
                PlayerPrefs.SetInt("CurentLevel", PlayerPrefs.GetInt("CurentLevel") + 1);
                PlayerPrefs.SetInt("UnlockedLevel", PlayerPrefs.GetInt("UnlockedLevel") + 1);
            }
            Time.timeScale = 1;
            loading.gameObject.SetActive(true);
            
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            AddsCalling.AllAds();
        }
    }

    void callAd()
    {
        if (PlayerPrefs.GetInt("isAdsoff") == 0)
        {

        }
    }

    /// <summary>
    /// Shows the loading panel, waits 2.5 s, then loads levelName synchronously.
    /// </summary>
    IEnumerator Loading(string levelName)
    {
        // Set before the wait because WaitForSeconds counts scaled time. At the 0.001 scale
        // GameOver leaves, a 2.5 s wait would last about 2500 real seconds.
        Time.timeScale = 1;

        loading.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);

        Time.timeScale = 1;
        AudioListener.volume = 1;
        if (PlayerPrefs.GetInt("isAdsoff") == 0 && levelName != "Main Menu")
        {
            try
            {
            }
            catch
            {

                print("abcd");
            }
            SceneManager.LoadScene(levelName);
        }
        else
        {
            SceneManager.LoadScene(levelName);
        }
    }
    /// <summary>
    /// Started by ActionFun for pick and drop points. ColInfo is read again after the 1.65 s of
    /// waits, so the branch follows whatever the player touches at that moment.
    /// </summary>
    IEnumerator ColInfoPosition()
    {
        ActionFinalBtn.SetActive(false);
        yield return new WaitForSeconds(0.15f);
        anim.SetInteger("ActivityNO", 0);
        anim.SetBool("Activity", true);
        yield return new WaitForSeconds(1.5f);
        // Instantiated copies get the "(Clone)" suffix, so spawned pick points match as well.
        if (PlayerConditioner.instance.ColInfo.name == "PickPoint" || PlayerConditioner.instance.ColInfo.name == "PickPoint(Clone)")
        {


            // Snaps the picked object to the holder and parents it there, so it follows the
            // player. Then the level's child 1 becomes the drop target: its collider is on, it is
            // active and the arrow points at it.
            PlayerConditioner.instance.ColInfo.transform.position = PlayerConditioner.instance.PickUpObjectHolder.transform.position;
            PlayerConditioner.instance.ColInfo.transform.rotation = PlayerConditioner.instance.PickUpObjectHolder.transform.rotation;
            PlayerConditioner.instance.ColInfo.transform.SetParent(PlayerConditioner.instance.PickUpObjectHolder.transform);
            levels.GetChild(currentLevel).GetChild(1).GetComponent<BoxCollider>().enabled = true;

            player.GetComponent<PlayerConditioner>().Arrow.GetComponent<ArrowLookAt>().Target = levels.GetChild(currentLevel).GetChild(1).transform;
            player.GetComponent<PlayerConditioner>().Arrow.gameObject.SetActive(true);
            levels.GetChild(currentLevel).GetChild(1).gameObject.SetActive(true);
            
        }
        else if (PlayerConditioner.instance.ColInfo.name == "DropPoint")
        {
            print("DropPoint");
            // Moves the holder's first child onto the drop point and reparents it there. Only that
            // one carried item is placed.
            PlayerConditioner.instance.PickUpObjectHolder.transform.GetChild(0).position = PlayerConditioner.instance.ColInfo.transform.position;
            PlayerConditioner.instance.PickUpObjectHolder.transform.GetChild(0).rotation = PlayerConditioner.instance.ColInfo.transform.rotation;
            PlayerConditioner.instance.PickUpObjectHolder.transform.GetChild(0).SetParent(PlayerConditioner.instance.ColInfo.transform);
            EquipBtn.SetActive(true);
            

            // Levels 0, 1 and 2 end at the drop, with particles and completion 2 s later. Other
            // levels continue, and child 2's collider is enabled after 3 s for the next step.
            if (currentLevel == 0 || currentLevel == 2 || currentLevel == 1)
            {
                PlayerConditioner.instance.LevelUpParticles.SetActive(true);
                Invoke("LevelCompletefunction", 2);
            }
            else
            {
                yield return new WaitForSeconds(0.15f);
                ActionFinalBtn2.SetActive(false);
                ActionFinalBtn.SetActive(false);
            }
            yield return new WaitForSeconds(3f);
            anim.SetBool("Activity", false);
            levels.GetChild(currentLevel).GetChild(2).GetComponent<BoxCollider>().enabled = true;
            ActionFinalBtn.SetActive(false);

        }

        // Turns off the touched trigger so the same point cannot start the action again, and hides
        // the action buttons.
        PlayerConditioner.instance.ColInfo.GetComponent<BoxCollider>().enabled = false;
        ActionBtn.SetActive(false);
        ActionFinalBtn.SetActive(false);
    }
    /// <summary>
    /// Acts only when the player is at an object named "ActionFinal". Level 1 completes here
    /// directly, levels 7 and 8 go through the hammer sequence, and any other level does nothing.
    /// </summary>
    public void ActionFinalFun()
    {
        if (PlayerConditioner.instance.ColInfo.name == "ActionFinal")
        {
            if (currentLevel == 1)
            {
                anim.SetInteger("ActivityNO", 0);
                anim.SetBool("Activity", true);
                
                PlayerConditioner.instance.ColInfo.transform.GetChild(2).gameObject.SetActive(true);
                PlayerConditioner.instance.LevelUpParticles.SetActive(true);
                Invoke("LevelCompletefunction", 2);
                Baloon2.SetActive(false);

                
            }
            else if (currentLevel == 7 || currentLevel == 8)
            {
                player.GetComponent<PlayerConditioner>().Hammer.SetActive(true);
                StartCoroutine(FinalActionFun());
            }
        }
    }

    /// <summary>
    /// Timing from the tap: the animation starts at 0.5 s, the result object appears at 4.5 s, and
    /// completion comes at 6.5 s.
    /// </summary>
    IEnumerator FinalActionFun()
    {
        yield return new WaitForSeconds(0.5f);
        anim.SetInteger("ActivityNO", 4);
        anim.SetBool("Activity", true);
        LevelCams[currentLevel].SetActive(true);
        
        yield return new WaitForSeconds(4);
        PlayerConditioner.instance.ColInfo.transform.GetChild(0).gameObject.SetActive(true);
        player.GetComponent<PlayerConditioner>().LevelUpParticles.SetActive(true);
        Invoke("LevelCompletefunction", 2);
    }

    /// <summary>
    /// Puts the weapon away, then dispatches on the name of the touched object. Each branch is one
    /// step of a level's task chain.
    /// </summary>
    public void ActionFun()
    {
        anim.SetBool("BattleMode", false);
        player.GetComponent<PlayerConditioner>().EquipedWeapon.SetActive(false);
        player.GetComponent<PlayerConditioner>().HoldedWeapon.SetActive(true);
        AttackBtn.SetActive(false);

        if (PlayerConditioner.instance.ColInfo.name == "PickPoint" || PlayerConditioner.instance.ColInfo.name == "DropPoint" || PlayerConditioner.instance.ColInfo.name == "PickPoint(Clone)")
        {
            anim.SetBool("Activity", false);
            anim.SetInteger("ActivityNO", 0);
            PlayerConditioner.instance.ColInfo.transform.GetChild(0).gameObject.SetActive(false);
            StartCoroutine(ColInfoPosition());
            PlayerConditioner.instance.ColInfo.GetComponent<BoxCollider>().enabled = false;
            ActionBtn.SetActive(false);
        }
        else if (PlayerConditioner.instance.ColInfo.name == "Use")
        {
            anim.SetInteger("ActivityNO", 2);
            anim.SetBool("Activity", true);
            
            player.GetComponent<PlayerConditioner>().FishingRod.SetActive(true);
            levels.GetChild(currentLevel).GetChild(3).gameObject.SetActive(true);

            Invoke("Level5FishOn", 6);
            PlayerControls.GetComponent<Image>().enabled = false;

            Invoke("LevelCompletefunction", 10);
        }
        else if (PlayerConditioner.instance.ColInfo.name == "UseFire")
        {
            anim.SetInteger("ActivityNO", 3);
            anim.SetBool("Activity", true);

            LevelCams[currentLevel].GetComponent<CamFalse3s>().enabled =true;
            LevelCams[currentLevel].SetActive(true);

            MissionBrief2.transform.GetChild(0).GetComponent<Text>().text = "Now Get Meat and place here.";
            PlayerConditioner.instance.ColInfo.GetComponent<BoxCollider>().enabled = false;
            levels.GetChild(currentLevel).GetChild(1).GetChild(0).gameObject.SetActive(false);
            levels.GetChild(currentLevel).GetChild(3).gameObject.SetActive(true);

            Invoke("Level4FireOn", 3);
            ArrowLookAt.instance.Target = levels.GetChild(currentLevel).GetChild(3).transform;

            Invoke("ActivityFalse", 1.5f);
            PlayerControls.GetComponent<Image>().enabled = false;
            ActionBtn.SetActive(false);
            EquipBtn.SetActive(false);
        }
        else if (PlayerConditioner.instance.ColInfo.name == "PickIt")
        {
            anim.SetInteger("ActivityNO", 1);
            anim.SetBool("Activity", true);

            MissionBrief2.transform.GetChild(0).GetComponent<Text>().text = "Now Take it to the Fire place.";
            ArrowLookAt.instance.Target = levels.GetChild(currentLevel).GetChild(2).transform;
            levels.GetChild(currentLevel).GetChild(3).gameObject.SetActive(false);
            player.GetComponent<PlayerConditioner>().meatBowl.SetActive(true);
            levels.GetChild(currentLevel).GetChild(2).GetComponent<BoxCollider>().enabled = true;
            Invoke("ActivityFalse", 1.5f);

        }
        else if (PlayerConditioner.instance.ColInfo.name == "PutPlace")
        {
            anim.SetInteger("ActivityNO", 1);
            anim.SetBool("Activity", true);

            player.GetComponent<PlayerConditioner>().meatBowl.SetActive(false);

            levels.GetChild(currentLevel).GetChild(2).GetChild(3).gameObject.SetActive(true);
            Invoke("ActivityFalse", 1.5f);
            PlayerConditioner.instance.LevelUpParticles.SetActive(true);
            Invoke("LevelCompletefunction", 3);
        }
        // Runs after every branch, including names that match none of them.
        EquipBtn.SetActive(false);
        Baloon2.SetActive(false);
    }

    private void Level4FireOn()
    {
        PlayerControls.GetComponent<Image>().enabled = true;
        levels.GetChild(currentLevel).GetChild(2).GetChild(2).gameObject.SetActive(true);
    }
    private void Level5FishOn()
    {
        levels.GetChild(currentLevel).GetChild(4).GetChild(0).gameObject.SetActive(true);
    }
    private void ActivityFalse()
    {
        anim.SetBool("Activity", false);
    }
    /// <summary>
    /// One second after BattleMode is set, the held weapon is swapped for the equipped one and the
    /// Attack button replaces Equip.
    /// </summary>
    IEnumerator Equping()
    {
        yield return new WaitForSeconds(1);
        player.GetComponent<PlayerConditioner>().HoldedWeapon.SetActive(false);
        player.GetComponent<PlayerConditioner>().EquipedWeapon.SetActive(true);
        EquipBtn.SetActive(false);
        AttackBtn.SetActive(true);
    }
    public void WeaponEquip()
    {
        anim.SetBool("BattleMode", true);
        StartCoroutine(Equping());
    }

    /// <summary>
    /// The target is AttackHit.instance.colInfo. Its health bar is the Image at child 0/child 0.
    /// Each damaging swing removes 0.25 of the fill, so a full bar of 1 takes four swings at least
    /// 1 s apart.
    /// </summary>
    public void Attack()
    {
        anim.SetTrigger("Attack");
        if (AttackHit.instance.colInfo != null)
        {
            // A dead animal has lost its agent and takes no more hits.
            if (AttackHit.instance.colInfo.tag == "Animal" && AttackHit.instance.colInfo.GetComponent<NavMeshAgent>())
            {
                AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                AttackHit.instance.colInfo.GetComponent<Animator>().SetBool("IsRunning", true);
                // A struck animal starts running at 3.5, and a wolf also turns on the player.
                AttackHit.instance.colInfo.GetComponent<NavMeshAgent>().speed = 3.5f;
                if (AttackHit.instance.colInfo.name == "Wolf")
                {
                    AttackHit.instance.colInfo.GetComponent<AnimalAI2>().Target = player;
                }

                if (AttackDelay >= 1)
                {
                    AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount -= 0.25f;
                    AttackDelay = 0;
                }
                if (AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount <= 0)
                {
                    AttackHit.instance.colInfo.GetComponent<Animator>().SetTrigger("Death");
                    Destroy(AttackHit.instance.colInfo.GetComponent<NavMeshAgent>());
                    Destroy(AttackHit.instance.colInfo.GetComponent<AnimalAI2>());
                    if (AttackHit.instance.colInfo.name == "Wolf")
                    {
                        // Destroy takes effect at the end of the frame, so the AnimalAI2 removed
                        // just above can still be read here to reach its attack point.
                        Destroy(AttackHit.instance.colInfo.GetComponent<AnimalAI2>().AttackPoint.GetComponent<BoxCollider>());
                        Destroy(AttackHit.instance.colInfo.GetComponent<AnimalAI2>().AttackPoint.GetComponent<EnemyAttack>());
                    }
                    if (currentLevel == 2)
                    {//Spawn meat
                        
                        // Meat spawns at 2.9 seconds, before the body is destroyed at 3, where the
                        // animal fell; colInfo is cleared after this swing.
                        MeatPoint = AttackHit.instance.colInfo.transform.position;
                        Invoke("MeatSpawn", 2.9f);
                    }
                    // The body stays 3 s, long enough for the death animation and for MeatSpawn at
                    // 2.9 s.
                    Destroy(AttackHit.instance.colInfo.gameObject, 3);
                }
            }
            else if (AttackHit.instance.colInfo.tag == "Stones" || AttackHit.instance.colInfo.tag == "Tree")
            {
                print("Stone Hitted");
                AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                if (AttackDelay >= 1)
                {
                    AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount -= 0.25f;
                    AttackDelay = 0;
                }
                if (AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount <= 0)
                {
                    // Child 1 is the debris. It is shown and detached so it outlives the stone or
                    // tree destroyed 0.5 s later.
                    AttackHit.instance.colInfo.transform.GetChild(1).gameObject.SetActive(true);
                    AttackHit.instance.colInfo.transform.GetChild(1).SetParent(null);
                    Destroy(AttackHit.instance.colInfo.gameObject, 0.5f);
                }
            }
            else if (AttackHit.instance.colInfo.tag == "Enemy")
            {
                AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                if (AttackDelay >= 1)
                {
                    AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount -= 0.25f;
                    AttackDelay = 0;
                }
                if (AttackHit.instance.colInfo.transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount <= 0)
                {
                    // The killed enemy loses its agent, collider, sword and AI. The level audio on
                    // child 2 stops, and the level camera returns after 1 s.
                    AttackHit.instance.colInfo.GetComponent<Animator>().SetTrigger("Death");
                    Destroy(AttackHit.instance.colInfo.GetComponent<NavMeshAgent>());
                    Destroy(AttackHit.instance.colInfo.GetComponent<CapsuleCollider>());
                    Destroy(AttackHit.instance.colInfo.GetComponent<EnemyAi>().Sword);
                    Destroy(AttackHit.instance.colInfo.GetComponent<EnemyAi>());
                    levels.GetChild(currentLevel).GetChild(2).GetComponent<AudioSource>().enabled = false;
                    Invoke("LevelCamReActive", 1);
                    // Starts at index 1, so the child at index 0 of the level's child 1 is never
                    // switched by this loop.
                    for (int a = 1; a < levels.GetChild(currentLevel).GetChild(1).childCount; a++)
                    {
                        levels.GetChild(currentLevel).GetChild(1).GetChild(a).GetComponent<OtherEnemyNav>().enabled = true;
                        levels.GetChild(currentLevel).GetChild(1).GetChild(a).GetComponent<NavMeshAgent>().enabled = true;
                    }
                    // The level completes 4 s after the enemy dies.
                    Invoke("LevelCompletefunction", 4);
                }
            }
        }
        // Cleared after every swing. Particles reads colInfo again 0.5 s later, so effects spawn
        // only if AttackHit has set a target again by then.
        AttackHit.instance.colInfo = null;
        Invoke("Particles", 0.5f);
    }

    void Particles()
    {
        if (AttackHit.instance.colInfo != null)
        {
            if (AttackHit.instance.colInfo.tag == "Stones")
            {
                Instantiate(RockHitParticles, AttackHit.instance.colInfo.transform.position, AttackHit.instance.colInfo.transform.rotation);
            }
            else if (AttackHit.instance.colInfo.tag == "Tree")
            {
                Instantiate(WoodHitParticles, AttackHit.instance.colInfo.transform.position, AttackHit.instance.colInfo.transform.rotation);
            }
            else if (AttackHit.instance.colInfo.tag == "Animal"  || AttackHit.instance.colInfo.tag == "Enemy")
            {
                // Blood appears at the target's child 0, the same object that holds its health
                // bar.
                Instantiate(BloodFx, AttackHit.instance.colInfo.transform.GetChild(0).position, AttackHit.instance.colInfo.transform.rotation);
            }
        }
    }

    void LevelCamReActive()
    {
        LevelCams[currentLevel].SetActive(true);
    }

    /// <summary>
    /// Uses the spawn rotation of the Meat prefab itself.
    /// </summary>
    void MeatSpawn()
    {
        Instantiate(Meat, MeatPoint, Meat.transform.rotation);
    }
}
