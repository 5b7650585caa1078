using System;
using UnityEngine;

public class Jump : MonoBehaviour
{
	[SerializeField, Tooltip("Prevents jumping when the transform is in mid-air.")]
	GroundCheck groundCheck;
	public float jumpStrength = 2;
	public event Action Jumped;

	Rigidbody rigidbody;

	void Reset()
	{
		// Try to get groundCheck.
		groundCheck = GetComponentInChildren<GroundCheck>();
	}

	void Awake()
	{
		// Get rigidbody.
		rigidbody = GetComponent<Rigidbody>();
	}

	void LateUpdate()
	{
        if (GetComponent<PlayerStatus>().dead)
        {
            return;
        }
		// Jump when the Jump button is pressed and we are on the ground.
		if (Input.GetButtonDown("Jump"))
		{
			// With no GroundCheck assigned, jumping is allowed at any time, even mid-air.
			if (!groundCheck || groundCheck.isGrounded)
			{
				// This is a one-frame push in the default Force mode, e.g. jumpStrength 2 gives an
				// upward force of 200.
				rigidbody.AddForce(Vector3.up * 100 * jumpStrength);
				Jumped?.Invoke();
			}
		}
	}
}
