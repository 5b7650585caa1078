using UnityEngine;

public class FirstPersonMovement : MonoBehaviour
{
    public float speed = 5;

    Rigidbody rigidbody;

    void Awake()
    {
        // Get the rigidbody on this.
        rigidbody = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (GetComponent<PlayerStatus>().dead)
        {
            return;
        }
        // W/A/S/D give the velocity along where the player faces; the vertical speed is left to
        // gravity and Jump.
        float right = (Input.GetKey(KeyCode.D) ? speed : 0) - (Input.GetKey(KeyCode.A) ? speed : 0);
        float forward = (Input.GetKey(KeyCode.W) ? speed : 0) - (Input.GetKey(KeyCode.S) ? speed : 0);
        Vector3 velocity = transform.rotation * new Vector3(right, 0, forward);
        rigidbody.velocity = new Vector3(velocity.x, rigidbody.velocity.y, velocity.z);
    }
}
