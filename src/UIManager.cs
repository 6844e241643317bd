/*
 * Holds the player's health slider and mode buttons for other scripts to find.
 */
using UnityEngine;
using UnityEngine.UI;
using TigerForge;

public class UIManager : MonoBehaviour
{
    [Header("<--- Player States --->")]
    public Slider Healthbar;
    public Button unLockBtn;
    public Button archerModeBtn;
    public GameObject archerBtn;

}
