using UnityEngine;

public class FaceToCamera : MonoBehaviour
{
    public Camera m_Camera;
    private void Start()
    {
        //  Gets the refference of MainCamera once the gameObject starts
        m_Camera = Camera.main;
    }
    void Update()
    {
        // Rotateds HealthBar to face MainCamera
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
    }
}
