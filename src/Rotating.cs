using UnityEngine;

public class Rotating : MonoBehaviour
{
    [SerializeField] Rigidbody rotatingPart;
    [SerializeField] float speed = 40;

    Vector3 rotVector;
    Quaternion newRotation;

    private void Update()
    {
        // Adds speed degrees per second around Y, e.g. 40 at 60 fps is about 0.67° per frame.
        rotVector = rotatingPart.rotation.eulerAngles + speed * Vector3.up * Time.deltaTime;
        newRotation = Quaternion.Euler(rotVector);
        rotatingPart.MoveRotation(newRotation);
    }
}
