using UnityEngine;

/// <summary>
/// A level camera that switches itself off 3 seconds after it is enabled.
/// </summary>
public class CamFalse3s : MonoBehaviour
{
    void OnEnable()
    {
        Invoke("CamOff", 3);
    }

    void CamOff()
    {
        gameObject.SetActive(false);
    }
}
