using UnityEngine;

public class EventTrigger : MonoBehaviour
{
    public CameraController.CameraAngle cameraAngle;

    private void OnTriggerEnter(Collider other)
    {
        // Only the runner the camera follows changes the view.
        if (other.transform == CameraController.instance.target)
        {
            CameraController.instance.ChangeAngle(cameraAngle);
        }
    }
}
