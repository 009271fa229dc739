using UnityEngine;

/// <summary>
/// Keeps the camera looking at its target from a fixed offset.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 25, -15);

    void Update()
    {
        if (target == null)
        {
            return;
        }
        transform.position = target.position + offset;
        transform.LookAt(target.position);
    }
}
