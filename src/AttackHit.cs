using UnityEngine;

/// <summary>
/// The player's weapon trigger. colInfo keeps the collider it touches; GameManager.Attack reads
/// and clears it.
/// </summary>
public class AttackHit : MonoBehaviour
{
    public static AttackHit instance;
    public Collider colInfo;

    void Awake()
    {
        instance = this;
    }

    void OnTriggerEnter(Collider other)
    {
        colInfo = other;
    }

    void OnTriggerStay(Collider other)
    {
        colInfo = other;
    }
}
