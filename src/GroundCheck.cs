using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    [Tooltip("Maximum distance from the ground.")]
    public float distanceThreshold = .15f;

    public bool isGrounded = true;

    void FixedUpdate()
    {
        // Grounded while something is within the threshold below this point.
        RaycastHit hit;
        isGrounded = Physics.Raycast(transform.position, Vector3.down, out hit, distanceThreshold);
    }
}
