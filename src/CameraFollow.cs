/*
 * Keeps the camera at its Start-time offset from the player, reapplied after each frame's updates.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    Vector3 offset;

    void Start()
    {
        offset = transform.position - PlayerController.instance.transform.position;
    }

    void LateUpdate()
    {
        transform.position = PlayerController.instance.transform.position + offset;
    }
}
