using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Animal AI. With a Target the agent chases it; without one it wanders to random points near
/// where it started.
/// </summary>
public class AnimalAI2 : MonoBehaviour
{
    public Transform Target;
    public GameObject AttackPoint;
    public float wanderRadius = 10f;
    NavMeshAgent agent;
    Vector3 home;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        home = transform.position;
    }

    void Update()
    {
        if (Target)
        {
            agent.SetDestination(Target.position);
        }
        else if (!agent.hasPath)
        {
            Vector3 wander = Random.insideUnitSphere * wanderRadius;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(home + wander, out hit, wanderRadius, agent.areaMask))
            {
                agent.SetDestination(hit.position);
            }
        }
    }
}
