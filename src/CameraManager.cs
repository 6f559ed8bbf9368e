using UnityEngine;

/// <summary>
/// Keeps the camera at offset from the target each frame.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    void Update()
    {
        if (target != null)
            transform.position = target.position + offset;
    }
}
