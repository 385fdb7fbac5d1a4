/*
 * Runs once at start, in the editor as well, and moves the object so that its screen projection
 * lies within the camera's pixel rectangle, then disables itself.
 */
using UnityEngine;
using P8Core.P8Time;

[ExecuteInEditMode]
public class SetPositionInsideScreen : MonoBehaviour
{
    //Siempre hay que añadir esta camara!!!!
    public Camera Camera;

    void Start()
    {
        Vector3 inCameraSpace = Camera.WorldToScreenPoint(transform.position);
        inCameraSpace.x = Mathf.Clamp(inCameraSpace.x, 0, Camera.pixelWidth);
        inCameraSpace.y = Mathf.Clamp(inCameraSpace.y, 0, Camera.pixelHeight);

        // Depth z is left unclamped, so the point comes back at its original distance from the
        // camera.
        Vector3 inWorldSpace = Camera.ScreenToWorldPoint(inCameraSpace);

        transform.position = inWorldSpace;
        enabled = false;
    }
}
