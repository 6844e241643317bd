using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A follower of the enemy leader; once enabled it heads for its destination.
/// </summary>
public class OtherEnemyNav : MonoBehaviour
{
    public Transform destination;

    void Update()
    {
        // Set every frame, since the agent may be switched on after this script.
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        if (agent.enabled)
        {
            agent.SetDestination(destination.position);
        }
    }
}
