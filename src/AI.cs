using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Base NPC. The NavMeshAgent only plans the path, while ThirdPersonMovementController moves and
/// animates the body. A 0.2 s loop patrols and applies currentStates.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(ThirdPersonMovementController))]
public class AI : Humanoid
{
    public enum CurrentStates
    {
        Idle,
        Patrolling,
        Chasing,
        Attacking,
        Battle,
        Dead,
    }
    public CurrentStates currentStates;

    public float patrollingRadius = 50f;
    public float patrollIdleStateTime = 10f;
    [Header("<--- Patrolling --->")]
    public Transform PatrollingOrigin;
    public WayPointGenerator Waypoints;
    Transform CurrentPoint;
    int currentPointIndex;
    bool Staying;
    Transform target;
    protected NavMeshAgent agent;
    ThirdPersonMovementController character;
    Vector3 RandomMove;
    protected bool Detect;
    [HideInInspector]
    public UnityEngine.UI.Button LockBtn;
    /// <summary>
    /// Unity stops this coroutine when the object is disabled, so each re-enable starts one fresh
    /// loop.
    /// </summary>
    public virtual void OnEnable()
    {
        // Starts AI battlior coroutine whenever the NPC gameObject Enabled .
        StartCoroutine(AIBehavior());
    }
    public virtual void Start()
    {
        // Gets className refferences .
        base.Start();
        GetRefferences();
    }
    public virtual void Update()
    {
        // A Transform target is re-read every frame so a moving target is followed.
        // SetTarget(Vector3) clears it so a fixed destination is not overwritten here.
        if (target != null)
        {
            // if a target is set , it sets destination for the agent.
            agent.SetDestination(target.position);
        }
        // handles character controller movement .
        if (agent.remainingDistance > agent.stoppingDistance)
        {
            // The agent's desiredVelocity drives the character. Inside stoppingDistance a zero
            // move stops the body instead of leaving it walking in place.
            character.Move(agent.desiredVelocity, false, false);
        }
        else
        {
            character.Move(Vector3.zero, false, false);
        }
    }
    /// <summary>
    /// A Player inside any trigger on this object forces Idle, and the next AIBehavior tick then
    /// sets speed to zero.
    /// </summary>
    public virtual void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            currentStates = CurrentStates.Idle;
        }
    }
    void GetRefferences()
    {
        agent = GetComponent<NavMeshAgent>();
        character = GetComponent<ThirdPersonMovementController>();
        Waypoints = GetComponentInChildren<WayPointGenerator>();
        // Waypoints are detached so they stay fixed in the world while the NPC moves. The NPC's
        // name is prefixed so each set can be told apart in the hierarchy.
        if (Waypoints)
        {
            //Set parent waypoints's to null
            Waypoints.gameObject.name = name + " Waypoints";
            Waypoints.transform.SetParent(null);
        }

        // Without this  , the blind/idle animation will play in a loop whenenver NPC stops .
        agent.updateRotation = false;

        // Sets true to update character controller's position to navmeshAgents position .
        agent.updatePosition = true;
    }

    /// <summary>
    /// The wait comes first, so on the first enable Start has already fetched the agent before any
    /// tick runs.
    /// </summary>
    IEnumerator AIBehavior()
    {
        while (true)
        {
            // WaitFOr .2 sec before checking if their is any (usefull for optimization) .
            yield return new WaitForSeconds(.2f);

            // if enemy is not in battle mode , then it will patroll , either random  , or follow waypoints if it has assigned .
            if (!Detect && !isDead)
            {
                // Patrol runs only while nothing is detected. It uses the waypoint route when a
                // child WayPointGenerator was found, otherwise random points.
                if (Waypoints)
                {
                    FollowWaypoints();
                }
                else
                {
                    RandomMovement();
                }
            }

            // Gets current state of the Humniod ( attacking , chasing , battle , moving , ideling , dead) .
            NPC_States();

            // break out of the methode if enemy is death .
            if (isDead)
            {
                // After death one more NPC_States pass has applied Dead. Once the loop ends, later
                // state changes are no longer applied.
                yield return new WaitForSeconds(1);
                yield break;
            }
        }
    }
    /// <summary>
    /// Maps currentStates to agent settings. Speeds are Idle 0, Patrolling and Battle 0.5, Chasing
    /// and Attacking 1. LockBtn and healthBar must be set before the first tick; Enemy assigns
    /// both.
    /// </summary>
    void NPC_States()
    {
        switch (currentStates)
        {
            // Idle state if the player is captures or too close to the NPC ( usesful for witnessing NPC attack or do something ).
            case CurrentStates.Idle:
                // Idle zeroes speed and velocity but leaves isStopped as it was.
                agent.speed = 0f;
                LockBtn.gameObject.SetActive(true);
                healthBar.gameObject.SetActive(false);

                // Turns  /false the animator coresponsed to that state .
                this.Controller.BattleMode = false;

                // Reset velocity to prevent the NPC from sliding them agent .
                agent.velocity = Vector3.zero;
                break;

            // Patrolling state .
            case CurrentStates.Patrolling:
                agent.speed = .5f;
                agent.isStopped = false;
                LockBtn.gameObject.SetActive(true);
                healthBar.gameObject.SetActive(false);
                this.Controller.BattleMode = false;
                break;

            // Chasing state .
            case CurrentStates.Chasing:
                agent.speed = 1f;
                agent.isStopped = false;
                LockBtn.gameObject.SetActive(true);
                healthBar.gameObject.SetActive(false);
                this.Controller.BattleMode = false;
                break;

            // Attacking state .
            case CurrentStates.Attacking:
                agent.speed = 1f;
                agent.isStopped = true;
                LockBtn.gameObject.SetActive(true);
                healthBar.gameObject.SetActive(true);
                this.Controller.BattleMode = true;
                break;

            // Battle state if a target is assigned to battle whith .
            case CurrentStates.Battle:
                agent.speed = .5f;
                agent.isStopped = false;
                LockBtn.gameObject.SetActive(true);
                healthBar.gameObject.SetActive(true);
                this.Controller.BattleMode = true;
                break;
            // Trigger if the AI is dead .
            case CurrentStates.Dead:
                // Dead keeps the last speed; isStopped alone halts the agent.
                agent.isStopped = true;
                LockBtn.gameObject.SetActive(false);
                healthBar.gameObject.SetActive(false);
                this.Controller.BattleMode = false;
                break;

            // default state is Not battle .
            default:
                agent.speed = .5f;
                agent.isStopped = false;
                break;
        }
    }
    /// <summary>
    /// While Staying is set, this returns until patrollIdleTimer clears it.
    /// </summary>
    void FollowWaypoints()
    {
        if (Staying)
        {
            return;
        }

        // Check if agent is calculating the way to a destination and if we are at the destination .
        if (agent.pathPending == false)
        {

            // Having no path, or standing still, means it is time to pick the next waypoint.
            if (!agent.hasPath || agent.velocity.sqrMagnitude == 0)
            {
                // Get current point transform index .
                // Execute only if currentPointIndex == 0 and CurrentPoint is NULL (reset ) .
                if (currentPointIndex == 0 && CurrentPoint == null)
                {
                    for (int i = 0; i < Waypoints.waypoints.Count; i++)
                    {
                        // if a target is already assigned , save the points and continue  ( prevent repeat bug from ocuring when rebaking NAVMESH  ).
                        if (Waypoints.waypoints[i].transform == CurrentPoint)
                        {
                            currentPointIndex = i;
                        }
                    }
                }
                // The lookup above may find nothing, so the point is always taken from the index
                // and the route starts at the first waypoint.
                CurrentPoint = Waypoints.waypoints[currentPointIndex];
                // sets target to CurrentPoint only if there was no target assigned .
                SetTarget(CurrentPoint);

                // move to next target each time current targte reached .
                if (currentPointIndex == Waypoints.waypoints.Count - 1)
                {
                    // The index wraps at the end of the list. With 3 waypoints it runs 0, 1, 2, 0,
                    // so the route loops.
                    currentPointIndex = 0;
                }
                else
                {
                    currentPointIndex++;
                }
                // NPC_States turns this into patrol speed 0.5 on the same tick.
                currentStates = CurrentStates.Patrolling;
            }

            // Check if we've reached the destination
            else if (agent.remainingDistance <= agent.stoppingDistance)
            {
                // set destination for patrol idle state time with .

                // End of path has been reached .
                Staying = true;
                // Staying is set before the timer starts, so later ticks return early and only one
                // timer runs per arrival.
                StartCoroutine(patrollIdleTimer());
            }
        }
    }

    /// <summary>
    /// Same flow as FollowWaypoints, but each leg goes to a fresh random NavMesh point.
    /// </summary>
    void RandomMovement()
    {
        if (Staying)
        {
            return;
        }

        // Check if agent is calculating the way to a destination and if we are at the destination .
        if (agent.pathPending == false)
        {
            if (!agent.hasPath || agent.velocity.sqrMagnitude == 0)
            {
                RandomMove = RandomNavmeshLocation(patrollingRadius);
                SetTarget(RandomMove);
                currentStates = CurrentStates.Patrolling;
            }

            // Check if we've reached the destination
            else if (agent.remainingDistance <= agent.stoppingDistance)
            {
                // set destination for patrol idle state time with .

                // End of path has been reached .
                Staying = true;
                StartCoroutine(patrollIdleTimer());
            }
        }
    }

    /// <summary>
    /// The NPC holds Idle for patrollIdleStateTime, 10 s by default. Clearing Staying lets the next
    /// tick choose a new destination.
    /// </summary>
    IEnumerator patrollIdleTimer()
    {
        currentStates = CurrentStates.Idle;
        yield return new WaitForSeconds(patrollIdleStateTime);
        Staying = false;
    }

    /// <summary>
    /// Picks a random point inside a sphere of this radius around the origin, then snaps it to the
    /// nearest NavMesh on the agent's areas within the same radius. If no point is found, it
    /// returns Vector3.zero (world origin).
    /// </summary>
    public Vector3 RandomNavmeshLocation(float radius)
    {
        Vector3 origin;
        if (PatrollingOrigin == null)
        {
            origin = transform.position;
        }
        else
        {
            origin = PatrollingOrigin.position;
        }
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += origin;
        NavMeshHit hit;
        Vector3 finalPosition = Vector3.zero;
        if (NavMesh.SamplePosition(randomDirection, out hit, radius, agent.areaMask))
        {
            finalPosition = hit.position;
        }
        return finalPosition;
    }
    /// <summary>
    /// A Transform target is followed every frame by Update.
    /// </summary>
    public void SetTarget(Transform target)
    {
        this.target = target;
    }
    /// <summary>
    /// Clearing the Transform target first keeps Update from replacing this fixed destination.
    /// </summary>
    public void SetTarget(Vector3 target)
    {
        this.target = null;
        agent.SetDestination(target);
    }
}
