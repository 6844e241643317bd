using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scans a view cone for targets and wires each visible target's lock button to focus the
/// FreeLookCam on it.
/// </summary>
public class CameraLockOn : MonoBehaviour
{
    [Header("<---Field Of View--->")]
    public float RunTimePerSecond = .1f;
    public float viewRadius;     //the histance of view
    [Range(0, 360)]
    public float viewAngle;       // fild of view angel between 0 , 360

    public List<Transform> visibleTargets = new List<Transform>();

    public LayerMask targetMask;      // when raycast only hit this layer mask
    public LayerMask obstacleMask;    // when raycast hit this layer mask
    public float RayCastOffSet = 2f;  // raycast start point
    bool focus;
    FreeLookCam cam;
    Humanoid player;
    GameManager manager;

    void OnEnable()
    {
        // The delay is captured here, so a changed RunTimePerSecond takes effect only after a
        // disable and re-enable.
        StartCoroutine(FindTargetsWithDelay(RunTimePerSecond));
    }

    void OnDisable()
    {
        // Disabling the component alone keeps coroutines running, so the scan is stopped here and
        // OnEnable starts a fresh one.
        StopAllCoroutines();
    }

    void Start()
    {
        cam = GetComponent<FreeLookCam>();
        player = FindObjectOfType<Player>();
    }

    IEnumerator FindTargetsWithDelay(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            FindVisibleTargets();
        }
    }

    void FindVisibleTargets()
    {

        // Rebuilt on every scan, so the list holds only targets seen in the latest pass.
        visibleTargets.Clear();
        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, targetMask);

        for (int i = 0; i < targetsInViewRadius.Length; i++)
        {
            Transform target = targetsInViewRadius[i].transform;           // for each target 
            Vector3 dirToTarget = (target.position - transform.position).normalized;   // getting direction to the target
            // With viewAngle 90, targets up to 45 degrees either side of forward are accepted.
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)   // if the angle between player foward direction
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position); // cal the distance between us and targets
                // The ray starts RayCastOffSet above this object and checks obstacles only up to
                // the target's distance.
                if (!Physics.Raycast(transform.position + new Vector3(0, RayCastOffSet, 0), dirToTarget, dstToTarget, obstacleMask)) // not hitting the wall
                {
                    // Every collider on targetMask must carry an Enemy with LockBtn assigned.
                    AddListners(target);
                    visibleTargets.Add(target);
                }
            }

        }
    }
    /// <summary>
    /// Removing first keeps repeated scans from stacking handlers, so each button always holds a
    /// single listener.
    /// </summary>
    public void AddListners(Transform target)
    {
        // adds new event listners while the enemy in range
        target.GetComponent<Enemy>().LockBtn.onClick.RemoveAllListeners();
        target.GetComponent<Enemy>().LockBtn.onClick.AddListener(() => BattleModeOn(target));
    }

    /// <summary>
    /// Does nothing in archer mode, so the bow's camera aiming is left alone.
    /// </summary>
    public void BattleModeOn(Transform target)
    {
        // turns camera focus to nearest enemy .
        if (player.Controller.ArcherMode)
        {
            return;
        }
        cam.focus = true;
        cam.PlayerLock = true;

        //Sets camera target to the nearest enemy .
        cam.focusTarget = target;
        player.Controller.BattleMode = true;

    }

    public void BattleModeOff()
    {
        // resets camera to dafault view .
        if (player.Controller.ArcherMode)
        {
            return;
        }
        cam.focus = false;
        cam.PlayerLock = false;
        cam.focusTarget = null;
        player.Controller.BattleMode = false;
    }

    /// <summary>
    /// Locks onto the first entry of the latest scan and does nothing when no target is visible.
    /// </summary>
    public void BattleModeOnAuto()
    {
        if (visibleTargets.Count == 0)
        {
            return;
        }
        cam.focus = true;
        cam.PlayerLock = true;

        //Sets camera target to the nearest enemy .
        cam.focusTarget = visibleTargets[0].transform;
        player.Controller.BattleMode = true;
    }

    /// <summary>
    /// Turns degrees into a flat unit vector, with 0 pointing to +Z and 90 to +X. A local angle
    /// adds this object's yaw, so 90 at yaw 0 gives (1,0,0).
    /// </summary>
    public Vector3 DirFromAngel(float angleInDegrees, bool angleIsGlobal)
    {
        if (!angleIsGlobal)
        {
            angleInDegrees += transform.eulerAngles.y;
        }
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }
}
