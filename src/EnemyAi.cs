using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The enemy leader. It chases the player and swings its Sword when in reach.
/// </summary>
public class EnemyAi : MonoBehaviour
{
    public GameObject Sword;
    NavMeshAgent agent;
    Animator anim;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        Transform player = GameManager.instance.player;
        agent.SetDestination(player.position);
        // Reach is the agent's stopping distance; a swing is not restarted while one plays.
        if (Vector3.Distance(transform.position, player.position) <= agent.stoppingDistance && !anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
        {
            anim.SetTrigger("Attack");
        }
    }
}
