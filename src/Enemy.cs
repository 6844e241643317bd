using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Adds sight to AI. A 0.1 s cone scan sets Detect, which stops patrol, and enters Battle. After
/// ChasingTime in Chasing, the target is dropped.
/// </summary>
public class Enemy : AI
{
    public float viewRadius; //Distance of view
    [Range(0, 360)]
    public float viewAngle; // FOV angle

    /// <summary>
    /// Static, so it is shared by every enemy: one enemy's attack blocks all enemies for
    /// AttackCoolDown (2 s).
    /// </summary>
    public static bool CanAttack=true;
    bool Lost;
    Transform PlayerTarget;

    [Header("<---Field Of View--->")]
    public float ChasingTime = 10f;
    public LayerMask targetMask;      // when Ray cast only hit this Layer mask
    public LayerMask obstacleMask;    // when Ray cast hit this Layer mask
    public float RayCastOffSet = 2f;  // Raycast start point
    public List<Transform> visibleTargets = new List<Transform>();
    float AttackCoolDown=2f;
    bool CoolingDown;

    public override void OnEnable()
    {
        // start battlior coroutine only when gameObject enabled .
        base.OnEnable();
        // Scans every 0.1 s, twice as often as the 0.2 s AI loop.
        StartCoroutine(FindTargetsWithDelay(.1f));
    }

    public override void Start()
    {
        // set reffrences from classes .
        base.Start();
        GetRefferences();
    }
    public override void Update()
    {
        base.Update();

        // Engage with battle if player enter the view or the enemy discovered .
        if (currentStates == CurrentStates.Battle && agent.remainingDistance <= agent.stoppingDistance)
        {
            // Battle is only entered with PlayerTarget set, and that target needs a Collider here.
            Combat(PlayerTarget.GetComponent<Collider>());
        }
    }
    public override void GetRefferences()
    {
        // Get Referecnes from child and classes .
        base.GetRefferences();
        LockBtn = GetComponentInChildren<UnityEngine.UI.Button>();
    }
    /// <summary>
    /// Both sides must be alive. The state becomes Attacking even while the shared cooldown blocks
    /// the swing.
    /// </summary>
    void Combat(Collider other)
    {
        if (!other.GetComponent<Humanoid>().isDead && !isDead )
        {
            currentStates = CurrentStates.Attacking;
            if(CanAttack)
            {
               Attack(other);
            }
        }
    }
    /// <summary>
    /// CanAttack stays false until ResetAttackCoolDown restores it AttackCoolDown seconds later, or
    /// until OnDisable does when this enemy is switched off first.
    /// </summary>
    public override void Attack(Collider other)
    {
        base.Attack(other);
        CanAttack=false;
        CoolingDown=true;
        StartCoroutine(ResetAttackCoolDown());
    }

    IEnumerator ResetAttackCoolDown()
    {
        yield return new WaitForSeconds(AttackCoolDown);
        CanAttack=true;
        CoolingDown=false;
    }

    void OnDisable()
    {
        // Switching off or destroying this enemy stops its timer, so its cooldown ends here.
        if (CoolingDown)
        {
            CanAttack=true;
            CoolingDown=false;
        }
    }

    /// <summary>
    /// base.Damage runs first so isDead reflects this hit. SetTarget and AutoDodge still run when
    /// the base ignored the hit because Damaged was set.
    /// </summary>
    public override void Damage(float damage, Transform enemy)
    {
        // Damage Enemy from base class ( Humanoid ).
        base.Damage(damage, enemy);

        // Sets target on Bow is .
        SetTarget(enemy);

        // Force the enemy to dodge in order to switch to different animation dodge clip ( dodge is automatic in this project ).
        AutoDodge();
        if(isDead)
        {
            currentStates = CurrentStates.Dead;
        }
    }

    /// <summary>
    /// The slider must be fetched before base.Gethealth, because setting Health starts
    /// HealthBarAnimation, which reads healthBar.
    /// </summary>
    public override void Gethealth()
    {
        healthBar = GetComponentInChildren<UnityEngine.UI.Slider>();
        healthBar.maxValue = maxhealth;
        base.Gethealth();
    }
    IEnumerator FindTargetsWithDelay(float delay)
    {
        // wait for a delay before battlion to decrease the use of Raycasting  .
        while (true)
        {
            yield return new WaitForSeconds(delay);

            // A dead enemy stops scanning, but the loop itself keeps running.
            if (!isDead)
            {
                FindVisibleTargets();
            }
        }
    }

    void FindVisibleTargets()
    {
        // Clear visible Targets for refreshing the battlior .
        visibleTargets.Clear();



        Collider[] targetsInViewRadius = Physics.OverlapSphere(transform.position, viewRadius, targetMask);

        for (int i = 0; i < targetsInViewRadius.Length; i++)
        {
            Transform target = targetsInViewRadius[i].transform;           // for each target 
            Vector3 dirToTarget = (target.position - transform.position).normalized;   // getting direction to the target
            if (Vector3.Angle(transform.forward, dirToTarget) < viewAngle / 2)   // if the angle between NPC foward direction 
            {
                float dstToTarget = Vector3.Distance(transform.position, target.position); // calculate the distance between NPC and targets
                if (!Physics.Raycast(transform.position + new Vector3(0, RayCastOffSet, 0), dirToTarget, dstToTarget, obstacleMask)) // see if their is something between us ( NPC and Target )
                {
                    // Add all visible Targets to arry , and sets the Detect registred as true in order to avoid patrolling state .
                    visibleTargets.Add(target);
                    // Detect is cleared only by LostTarget.
                    Detect = true;
                    SetTarget(target);
                    PlayerTarget = target;
                    // Every sighting forces Battle, replacing any other state.
                    currentStates = CurrentStates.Battle;
                }
            }
        }
        if (PlayerTarget)
        {
            // if a target has been detected , chack weither if it out of range of Vierw radios and the NPC goes in Chasing sate to get back range .
            float dstToTarget = Vector3.Distance(transform.position, PlayerTarget.position);
            // This check runs after the sightings, so it overrides Battle in the same scan. With
            // viewRadius 20, a target beyond 10 units is chased even while seen.
            if (dstToTarget > viewRadius / 2)
            {
                currentStates = CurrentStates.Chasing;
            }
        }
        // Lost Target IF the enemy is still not detected , NPC will lost the Target .
        if (Detect && !Lost && currentStates == CurrentStates.Chasing)
        {
            Lost = true;
            StartCoroutine(LostTarget());
        }
    }
    /// <summary>
    /// Waits while in Battle, then ChasingTime (10 s by default). The target is kept if Battle has
    /// returned by then.
    /// </summary>
    IEnumerator LostTarget()
    {
        // Lost Target if the target is out of range in chasing stage , and detable if  currentState is Battle , useful fro ranged AI .
        // loup until EnemyBehevoir is back to chasing stage and import to detect currentState is Battle .
        while (currentStates == CurrentStates.Battle)
        {
            yield return null;
        }
        // wait for a second before losing the target.(chasing time)
        yield return new WaitForSeconds(ChasingTime);

        // if someone forces an NPC to battle mode , "switch to any animation " , break this cooutine , and continue in battle mode .
        if (currentStates == CurrentStates.Battle)
        {
            Lost = false;
            yield break;
        }

        // Passing null stops Update from following the target. Clearing Detect lets patrol resume
        // on the next AI tick.
        PlayerTarget = null;
        SetTarget(PlayerTarget);
        Lost = false;
        Detect = false;
    }

    /// <summary>
    /// Same conversion as CameraLockOn.DirFromAngel: 0 degrees points to +Z and 90 to +X.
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
