/*
 * Puts the camera at a fixed offset from its target on every Update, choosing the offset by the
 * current angle. ChangeAngle switches the view, and StopTracking holds the camera still until
 * StartTracking is called.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public enum CameraAngle
    {
        Back,
        Side,
        Top
    }

    public static CameraController instance;

    public Transform target;
    public CameraAngle cameraAngle;
    // The offset from the target for each angle, set by the scene.
    public Vector3[] offsets;

    bool tracking = true;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (tracking && target != null)
        {
            // Needs one offset for each angle, at index 0 to 2.
            transform.position = target.position + offsets[(int)cameraAngle];
        }
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    public void ChangeAngle(CameraAngle angle)
    {
        cameraAngle = angle;
    }

    public void StopTracking()
    {
        tracking = false;
    }

    public void StartTracking()
    {
        tracking = true;
    }
}
