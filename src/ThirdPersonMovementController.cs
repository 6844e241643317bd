using UnityEngine;

/// <summary>
/// Moves and animates the body for a Humanoid. The NavMeshAgent moves the position, so Move only
/// turns the body and feeds the Animator.
/// </summary>
public class ThirdPersonMovementController : MonoBehaviour
{
    public bool BattleMode
    {
        get { return GetComponent<Animator>().GetBool("BattleMode"); }
        set { GetComponent<Animator>().SetBool("BattleMode", value); }
    }

    public bool ArcherMode
    {
        get { return GetComponent<Animator>().GetBool("ArcherMode"); }
        set { GetComponent<Animator>().SetBool("ArcherMode", value); }
    }

    public void Move(Vector3 move, bool crouch, bool jump)
    {
        // Turns toward the flat move direction, and the move's length drives the walk blend.
        Vector3 flat = new Vector3(move.x, 0, move.z);
        if (flat.sqrMagnitude > 0)
        {
            transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
        }
        GetComponent<Animator>().SetFloat("Forward", move.magnitude);
    }
}
