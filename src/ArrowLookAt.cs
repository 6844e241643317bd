using UnityEngine;

/// <summary>
/// The guide arrow over the player; it points at Target every frame.
/// </summary>
public class ArrowLookAt : MonoBehaviour
{
    public static ArrowLookAt instance;
    public Transform Target;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Target)
        {
            transform.LookAt(Target.position, Vector3.up);
        }
    }
}
