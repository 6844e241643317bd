using UnityEngine;

/// <summary>
/// Sits on a weapon; Attack uses its origin point and radius for the hit sphere.
/// </summary>
public class Weapons : MonoBehaviour
{
    public Transform weoponOriginPoint;
    public float weoponHitRadius = 1f;
}
