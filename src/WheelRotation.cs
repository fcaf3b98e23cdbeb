/*
 * Spins four wheel transforms about their local X axis each frame by the parent rigidbody's speed,
 * in degrees per frame: at 10 units per second, each wheel turns 10 degrees.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    public Transform RR, RL, FR, FL;
    private float speed = 1f;

    private void Update()
    {
        RR.Rotate(Vector3.right * GetComponentInParent<Rigidbody>().velocity.magnitude * speed);
        RL.Rotate(Vector3.right * GetComponentInParent<Rigidbody>().velocity.magnitude * speed);
        FR.Rotate(Vector3.right * GetComponentInParent<Rigidbody>().velocity.magnitude * speed);
        FL.Rotate(Vector3.right * GetComponentInParent<Rigidbody>().velocity.magnitude * speed);
    }
}
