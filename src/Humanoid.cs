using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TigerForge;

/// <summary>
/// Shared health, attack and damage for player and NPCs. The Animator needs the "Attack" and
/// "Damage" triggers, the "AutoDodge" int and a "Death" state.
/// </summary>
public class Humanoid : MonoBehaviour
{
    [Header("<---- States --->")]
    [SerializeField]
    float health;

    public bool isDead;
    [HideInInspector]
    public bool Attacking = false;
    [HideInInspector]
    public bool Damaged;

    protected Animator m_Animator;
    public LayerMask EnemyLayers;
    public float maxhealth = 100f;

    [HideInInspector]
    public ThirdPersonMovementController Controller;


    [Header("<---- Combat --->")]
    public float attackDamageValue = 5f;
    public float damageCoolDown = 2f;

    protected UnityEngine.UI.Slider healthBar;

    /// <summary>
    /// Each assignment starts another HealthBarAnimation, so healthBar must already be set when
    /// Health is first written.
    /// </summary>
    public float Health
    {
        get { return health; }
        set
        {
            health = value;
            StartCoroutine(HealthBarAnimation());
        }
    }
    public virtual void Start()
    {
        // get all className's Components .
        GetRefferences();

        // show healthbar at the beginning with max value .
        Gethealth();
    }
    public virtual void GetRefferences()
    {
        m_Animator = GetComponent<Animator>();
        Controller = GetComponent<ThirdPersonMovementController>();
    }
    public virtual void Gethealth()
    {
        Health = maxhealth;
    }
    /// <summary>
    /// Each frame the bar closes Time.deltaTime × 2 of the remaining gap. At 60 fps, going from 100
    /// to 80 moves about 0.67 on the first frame.
    /// </summary>
    IEnumerator HealthBarAnimation()
    {
        // Animate Healthbar instead of regualer slider fill   .
        // Floats may stall just short of health, so the bar stops close by and then snaps.
        while (Mathf.Abs(healthBar.value - health) > 0.01f)
        {
            healthBar.value = Mathf.Lerp(healthBar.value, health, Time.deltaTime * 2f);
            yield return null;
        }
        healthBar.value = health;
    }

    public virtual void Attack()
    {
         m_Animator.SetTrigger("Attack");
    }

    public virtual void Attack(Collider other)
    {
        m_Animator.SetTrigger("Attack");
        transform.LookAt(other.transform, Vector3.up);

    }


    /// <summary>
    /// Returns null when not Attacking, so callers must handle null. Every non-trigger collider on
    /// EnemyLayers must carry a Humanoid.
    /// </summary>
    public Collider[] AttackDamage(Transform attackOrigin, float attackRadius)
    {
        // in case the animator are using an Attack boolean inside thier stateMachine , damage only .
        if (Attacking)
        {
            // Create an overlapSphere in attackOrigin position with attack radius to get hit target .
            Collider[] enemies = Physics.OverlapSphere(attackOrigin.position, attackRadius, EnemyLayers);

            // get the sphere colliders data to damage in their Humniod class based on attackDamgageValue and to know whos attacking them.
            foreach (Collider enemy in enemies)
            {
                // damage istrigger to false is for ignoring Lockon spheres that the cols connected with it , prevent bugs .
                if (!enemy.isTrigger)
                {
                    enemy.GetComponent<Humanoid>().Damage(attackDamageValue,transform);
                    
                }
            }
            // get the enemies variable in case you wanna get its colliders component or its values in antoher methode .
            return enemies;
        }
        return null;
    }

    /// <summary>
    /// Hits are ignored while Damaged is set (until DamageCoolDown exits) and after death. A lethal
    /// hit never sets Damaged.
    /// </summary>
    public virtual void Damage(float damage, Transform enemy)
    {
        //get hit , if the character is not dead or just got hit it will ignore damaging the enemy .
        if (Damaged || isDead)
        {
            return;
        }

        //Damage aggressor if aggressor located .
        if (enemy)
        {
            // Rotates NPC toward agressor while taking damage ( prevent the enemy from get lost or enemy camera from starring at the floor ) .
            transform.LookAt(enemy.transform);
        }

        // Decreses health status with damage value  .
        Health -= damage;

        // if the helth state is less than 0 , then the play death , otherwise play damage animation .
        if (Health <= 0)
        {
            // sets isDeath to true in order to break all methodes ( animations ,attack ,... ) .
            isDead = true;
            // Play jumps straight into the Death state without waiting for transitions.
            m_Animator.Play("Death");
        }
        else
        {
            // Play the damage animation wiht damageState , and sets the Creature to not damageble state until damage animation ends ( prevent staun lock ).
            m_Animator.SetTrigger("Damage");
            Damaged = true;
        }
    }
    public void AutoDodge()
    {
        // Pic a random number between 0 and 9 so the damage animator can pic a random dodge animation ( Left,Right,Forward,..) in order to apper more realstic .
        int dodgeValue = Random.Range(0, 10);
        // Random.Range with ints excludes the upper bound, so dodgeValue is 0 to 9.
        m_Animator.SetInteger("AutoDodge", dodgeValue);
    }
}
