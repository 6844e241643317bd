using UnityEngine;

/// <summary>
/// Camera rig beside CameraLockOn. While focused on a target it turns to face it every frame.
/// </summary>
public class FreeLookCam : MonoBehaviour
{
    public bool focus;
    public bool PlayerLock;
    public Transform focusTarget;

    void LateUpdate()
    {
        if (focus && focusTarget)
        {
            transform.LookAt(focusTarget.position, Vector3.up);
        }
    }
}
