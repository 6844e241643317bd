/*
 * Reacts to the player's trigger contacts. Entering an Action, Finish or ActionFinal trigger shows
 * the matching GameManager button and a "Press to Use" balloon, and stores the trigger object in
 * ColInfo. Exiting hides that button and the balloon. Reaching a Destination trigger completes the
 * level through GameManager. When the saved CurentLevel is 9, completion is first delayed by a
 * timed sequence of BlackPanel steps that swaps the player for children of the current level.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PlayerConditioner : MonoBehaviour
{
    public static PlayerConditioner instance;
    public GameObject Arrow;
    public GameObject PickUpObjectHolder;
    public GameObject LevelUpParticles;
    public GameObject HoldedWeapon;
    public GameObject EquipedWeapon;
    public GameObject FishingRod;
    public GameObject meatBowl;
    public GameObject Hammer;
   
  [HideInInspector]
  public  GameObject ColInfo;
    void Start()
    {
        // This is set in Start, not Awake, so PlayerConditioner.instance is null until this
        // object's Start has run.
        instance = this;

    }

    void OnTriggerEnter(Collider col)
    {



        if (col.gameObject.tag == "Action")
        {
            GameManager.instance.ActionBtn.SetActive(true);
            ColInfo = col.gameObject;

            GameManager.instance.Baloon2.transform.GetChild(0).GetComponent<Text>().text = "Press to Use";
            GameManager.instance.Baloon2.SetActive(true);
        }
        else if (col.gameObject.tag == "Finish")
        {
            GameManager.instance.ActionFinalBtn.SetActive(true);
            ColInfo = col.gameObject;

            GameManager.instance.Baloon2.transform.GetChild(0).GetComponent<Text>().text = "Press to Use";
            GameManager.instance.Baloon2.SetActive(true);
        }
        else if (col.gameObject.tag == "ActionFinal")
        {
            GameManager.instance.ActionFinalBtn2.SetActive(true);
            ColInfo = col.gameObject;

            GameManager.instance.Baloon2.transform.GetChild(0).GetComponent<Text>().text = "Press to Use";
            GameManager.instance.Baloon2.SetActive(true);
        }
        else if (col.gameObject.tag == "Destination")
        {
            // Level 9 gets a longer ending, with panel steps at 3.5, 7 and 10 seconds and LevelUp
            // at 14 seconds. Other levels show particles and complete after 2 seconds.
            if (PlayerPrefs.GetInt("CurentLevel") != 9)
            {
                LevelUpParticles.SetActive(true);
                Invoke("LevelUp", 2);
            }
            else
            {
                GameManager.instance.BlackPanel.SetActive(true);
                Invoke("BlackPanelFlase", 3.5f);
                Invoke("BlackPanelFlase2", 7);
                Invoke("BlackPanelFlase3", 10);
                Invoke("LevelUp", 14);

            }


        }
    }

    void OnTriggerExit(Collider col)
    {

        if (col.gameObject.tag == "Action")
        {
            GameManager.instance.ActionBtn.SetActive(false);

        }
        else  if (col.gameObject.tag == "Finish")
        {
            GameManager.instance.ActionFinalBtn.SetActive(false);

        }
        else if (col.gameObject.tag == "ActionFinal")
        {
            GameManager.instance.ActionFinalBtn2.SetActive(false);
            ColInfo = col.gameObject;



        }

        // This runs for every exit, including untagged triggers, so leaving any trigger hides the
        // balloon.
        GameManager.instance.Baloon2.SetActive(false);



    }
  
    /// <summary>
    /// Target of the delayed Invoke calls, which hands completion to GameManager.
    /// </summary>
    void LevelUp()
    {
        GameManager.instance.LevelCompletefunction();

    }

    /// <summary>
    /// At 3.5 seconds it uncovers the screen, hides the level's children 0 to 3 and the player, and
    /// shows child 4.
    /// </summary>
    void BlackPanelFlase()
    {
        GameManager.instance.BlackPanel.SetActive(false);
        // The level is looked up by the saved CurentLevel index on each line, so the child of
        // levels at that index needs children 0 to 5.
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(0).gameObject.SetActive(false);
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(1).gameObject.SetActive(false);
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(2).gameObject.SetActive(false);
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(3).gameObject.SetActive(false);
        // Move is enabled before child 4 is activated, so it is already on when that object wakes.
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(4).GetComponent<Move>().enabled = true;
        GameManager.instance.player.gameObject.SetActive(false);
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(4).gameObject.SetActive(true);


    }
    /// <summary>
    /// At 7 seconds it covers the screen again and hides child 4.
    /// </summary>
    void BlackPanelFlase2()
    {
        GameManager.instance.BlackPanel.SetActive(true);
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(4).gameObject.SetActive(false);


    }
    /// <summary>
    /// At 10 seconds it uncovers the screen and shows child 5, which stays shown until LevelUp runs
    /// at 14 seconds.
    /// </summary>
    void BlackPanelFlase3()
    {
        GameManager.instance.BlackPanel.SetActive(false);
        GameManager.instance.levels.GetChild(PlayerPrefs.GetInt("CurentLevel")).GetChild(5).gameObject.SetActive(true);


    }

}
