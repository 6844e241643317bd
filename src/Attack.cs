using UnityEngine;

/// <summary>
/// Animator behaviour for attack states. Hits land only through AttackDamage while
/// Humanoid.Attacking is true.
/// </summary>
public class Attack : StateMachineBehaviour
{
    public enum AttackOrigin
    {
        RightHand,
        LeftHand,
        RightLeg,
        LeftLeg,
        Weapon,
    }
    public AttackOrigin attackOrigin;
    Transform origin;
    public float attackRadius = 1f;
    public Collider[] enemies;
    // Called when a StateMachineBehaviour is initialized.
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // On AttackState onpu enter , sets attackOrigin transform to defined origin in inspector (lefthand ,RightHand).
        // Sets target to weapon point origin if the AttackOrigin was set to weapon (in case the agent is using a weapon).
        GetOriginPoint(animator);
        // While Attacking is false, AttackDamage returns null and deals no damage.
        animator.GetComponent<Humanoid>().Attacking = true;
    }

    // Called on each Update frame between OnStateEnter and OnStateExit callbacks.
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // UPDATE LOOPS DURING STATE TIME .
        // Attacking only activates between attack animation preper periode which is 30% of the animation time and 50 % animation playtime (if your attack require a delay ,increase the normalizedTime values ) .
        // Calls Attacking function form Humanoid class whith Origin (lefthand ,RightHand ,...) and Radius (create an overlapSphere wich wich colliders component will be catched in the enemies Collider array  ).
        if (stateInfo.normalizedTime > .3f && stateInfo.normalizedTime < .5f)
        {
            // For a 1 s clip, hits are checked every frame from 0.3 s to 0.5 s. Only the first
            // play counts, because normalizedTime keeps rising past 1 on loops. Repeated frame
            // hits are absorbed by the target's Damaged flag.
            enemies = animator.GetComponent<Humanoid>().AttackDamage(origin, attackRadius);
        }
    }

    // Called when the state machine exits the state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // On AttackState exit , Attacking set to false to stop the enemies from keep getting damaged .
        animator.GetComponent<Humanoid>().Attacking = false;
    }
    void GetOriginPoint(Animator m_Animator)
    {
        // get attackOrigin transform ( Left_hand , Right_hand ,...) with humanoidBonesID to get Origin Transform that will be used for spawn overLap sphere with radius value ( attack Range ) .
        switch (attackOrigin)
        {
            case AttackOrigin.RightHand:
                origin = m_Animator.GetBoneTransform(HumanBodyBones.RightHand);
                break;
            case AttackOrigin.LeftHand:
                origin = m_Animator.GetBoneTransform(HumanBodyBones.LeftHand);
                break;
            case AttackOrigin.RightLeg:
                origin = m_Animator.GetBoneTransform(HumanBodyBones.RightFoot);
                break;
            case AttackOrigin.LeftLeg:
                origin = m_Animator.GetBoneTransform(HumanBodyBones.LeftFoot);
                break;
            // Needs a Weapons component in the animator's children. This branch also overwrites
            // attackRadius, so the inspector radius stops applying once it runs.
            case AttackOrigin.Weapon:
                // if use weapon as Origin , then weapon has to have an weaponAnimator attached to it defaine the origin point with radius .
                origin = m_Animator.GetComponentInChildren<Weapons>().weoponOriginPoint;
                //Get weoppon attack radius from Weopon class .
                attackRadius = m_Animator.GetComponentInChildren<Weapons>().weoponHitRadius;
                break;

            // In case of using none of the predefind attack orign , then the origin will be assigned ti the humniod it self .
            default:

                // Only values outside the named origins reach this fallback to the animator's own
                // transform.
                origin = m_Animator.transform;
                break;
        }
    }

    /// <summary>
    /// Clears Damaged on every collider's Humanoid. The array must not be null, and each entry
    /// needs a Humanoid.
    /// </summary>
    void EnemyCoolDownReset(Collider[] e)
    {
        for (int i = 0; i < e.Length; i++)
        {
            e[i].GetComponent<Humanoid>().Damaged = false;
        }
    }

}
