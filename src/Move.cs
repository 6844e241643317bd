using UnityEngine;

/// <summary>
/// The last level's cut-scene actor; it walks forward while enabled.
/// </summary>
public class Move : MonoBehaviour
{
    public float speed = 2f;

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }
}
