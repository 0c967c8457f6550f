using UnityEngine;

public class Rotating : MonoBehaviour
{
    [SerializeField] Rigidbody rotatingPart;
    [SerializeField] float speed = 40;

    Vector3 rotVector;
    Quaternion newRotation;

    private void FixedUpdate()
    {
        // Adds speed degrees per second around Y, e.g. 40 at 50 steps a second is 0.8° a step.
        rotVector = rotatingPart.rotation.eulerAngles + speed * Vector3.up * Time.deltaTime;
        newRotation = Quaternion.Euler(rotVector);
        rotatingPart.MoveRotation(newRotation);
    }
}
