using UnityEngine;

/// <summary>
/// Caches the Rigidbody and Animator on Start; both must be on this GameObject.
/// </summary>
public class Controller : MonoBehaviour
{
    Rigidbody rb;
    Animator anim;

    public float inputDelay = 0.1f;
    public float forwardValue = 12f;
    public float rotateValue = 100f;

    float forwardInput;
    float turnInput;

    Quaternion targetRotation;

    public bool MobileControls;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
    }

}
