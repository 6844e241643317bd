using RootMotion.FinalIK;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using TigerForge;

/// <summary>
/// Player adds sword and bow switching, camera-ray aiming through AimIK, and zoom while drawing.
/// </summary>
public class Player : Humanoid
{
    [Header("<---Weapon --->")]
    [Space(10)]

    [Header("<---Transform --->")]
    public Transform AimPoint;
    public GameObject ShowBow;
    public GameObject ShowSword;
    public GameObject ShowArrow;
    public GameObject HandBow;
    public GameObject HandSword;

    [Header("<---Prefabs --->")]
    public Rigidbody ArrowPrefab;

    bool archerMode = false;
    AimIK AimIk;


    float DefaultCameraZoom;
    public LayerMask ArcherEnemy;

    [Space(10)]
    [Header("<---Archer Controls --->")]
    [Header("<--- Changing These Value May Cause Inaaccuracy --->")]
    public float ArrowForce = 5000f;
    public float CameraZoom = 20f;
    bool CanShoot = true;

    public override void Start()
    {
        // getting class components .
        base.Start();
        // getting default Mainlcamera setting .
        DefaultCameraZoom = Camera.main.fieldOfView;

        GetRefferences();
        WeoaponInt();
    }
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonDown("Attack"))
        {
            Attack();
        }
        // heandling playing aniamtion
        ArcheryHandler();

    }

    public override void GetRefferences()
    {
        base.GetRefferences();
        AimIk = GetComponentInChildren<AimIK>();
    }
    public override void Gethealth()
    {
        healthBar = FindObjectOfType<UIManager>().Healthbar;
        healthBar.maxValue = maxhealth;
        base.Gethealth();
    }

    /// <summary>
    /// Starts in melee: the sword is in hand and the bow is shown stowed, matching the melee branch
    /// of ArcherMode.
    /// </summary>
    public void WeoaponInt()
    {
        HandSword.SetActive(true);
        HandBow.SetActive(false);
        ShowSword.SetActive(false);
        ShowBow.SetActive(true);
        ShowArrow.SetActive(false);
    }

    void ArcheryHandler()
    {
        // enables only while in archer mode .
        if (archerMode)
        {
            // gets ray cast hit for archery aim , and assigns it with the aiming point gameobject to inter into aimIK as aiming target .
            RaycastHit hit;

            // The ray starts 2 units in front of the camera, skipping anything closer. On a miss,
            // AimPoint keeps its last position.
            if (Physics.Raycast(Camera.main.transform.position + Camera.main.transform.forward * 2, Camera.main.transform.forward, out hit, Mathf.Infinity, ArcherEnemy))
            {
                Debug.DrawLine(Camera.main.transform.position + Camera.main.transform.forward * 2, hit.point);
                AimPoint.transform.position = hit.point;
            }

            // Animation ARROWAIM does not get played unless you pressed tell archer to start shooting ( right click or archer button ).
            // so consiquentlly the ( left click or change weapon ) doesnt work until you press the button .
            if (m_Animator.GetCurrentAnimatorStateInfo(2).IsName("ArrowAim"))
            {
                CanShoot = true;
            }
            else
            {
                CanShoot = false;
            }

            // Stops the archery by left clicking , and activation the SHoot state , which set back to false state automatacally in animator .
            // Release Fire button ( Left_Mouce_Button) to lunch the arrow .
            if (CrossPlatformInputManager.GetButtonUp("Fire") && CanShoot)
            {
                ShowArrow.SetActive(false);
                m_Animator.SetBool("Shoot", false);
                LunchArrow();
            }
            else if (!CrossPlatformInputManager.GetButton("Fire"))
            {
                // Passively set the camera back to deafault value once not in use .
                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, DefaultCameraZoom, Time.deltaTime * 2f);
            }
            // Hold Fire button down ( Left_Mouce_Button) to start Aiming .
            // Animating and zooming the camera to custom zoom value while aiming to pritify the player view .
            if (CrossPlatformInputManager.GetButton("Fire"))
            {
                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, CameraZoom, Time.deltaTime * 2f);
                m_Animator.SetBool("Shoot", true);
            }
        }
    }
    public override void Attack(Collider other)
    {
        base.Attack(other);
    }
    /// <summary>
    /// Each branch sets every weapon object, so the mode flag and the visuals stay matched.
    /// Controller.ArcherMode also makes CameraLockOn ignore lock requests.
    /// </summary>
    public void ArcherMode()
    {
        // how to switch between ranged and Melee mode
        if (archerMode)
        {
            // Switch back to melee mode .
            archerMode = false;
            HandSword.SetActive(true);
            ShowSword.SetActive(false);
            ShowBow.SetActive(true);
            HandBow.SetActive(false);
            // AimIK stays on only in archer mode, so it does not bend the melee pose.
            AimIk.enabled = false;
            Controller.ArcherMode = false;
            ShowArrow.SetActive(false);
        }
        else
        {
            // Switch to archer mode .
            archerMode = true;
            HandSword.SetActive(false);
            ShowSword.SetActive(true);
            ShowBow.SetActive(false);
            HandBow.SetActive(true);
            Controller.ArcherMode = true;
            AimIk.enabled = true;
        }
    }
    void LunchArrow()
    {
        // Launches a copy of the arrow prefab from the drawn arrow toward the aim point .
        Rigidbody arrow = Instantiate(ArrowPrefab, ShowArrow.transform.position, ShowArrow.transform.rotation);
        arrow.AddForce((AimPoint.position - ShowArrow.transform.position).normalized * ArrowForce);
    }

    /// <summary>
    /// ShowArrow is hidden again on release and when switching back to melee.
    /// </summary>
    void ArrowDraw()
    {
        // Event for showing : hiding the Arrow
        ShowArrow.SetActive(true);
    }
}
