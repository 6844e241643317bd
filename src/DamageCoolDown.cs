using UnityEngine;

/// <summary>
/// Clearing Damaged on exit reopens Humanoid.Damage, which ignores all hits while the flag is set.
/// </summary>
public class DamageCoolDown : StateMachineBehaviour
{
    // Called when the state machine exits the state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        //Enables Damage back after the animation of damage cool down finished , preventing the chracter from getting stunlocked.
        animator.GetComponent<Humanoid>().Damaged = false;
    }

}
