/*
 * Drivable van. Start tunes the rigidbody, PlayerGetInCar seats the player, and Update reads the
 * exit and driving keys while playerInCar is set. Doors open and close by matching the passed
 * transform against four door fields. Hitting an NPC while driving kills it and spawns a police
 * car. A police car colliding with the van throws the player out and shows a warning for one
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Van : MonoBehaviour
{
    public float moveSpeed = 10f;
    public float forceAmount = 1000f;
    public float rotateSpeed = 100f;

    private bool leftbackdoorOpen;
    private bool rightbackdoorOpen;
    private bool leftfrontdoorOpen;
    private bool rightfrontdoorOpen;
    public Transform leftBackDoor;
    public Transform rightBackDoor;
    public Transform leftFrontDoor;
    public Transform rightFrontDoor;
    public Transform playerPosition;
    public Transform playerExit;
    private bool playerInCar;
    private Transform playerTransform;

    private Rigidbody rb;

    void Start()
    {
        // These values replace any set in the inspector, and the lowered centre of mass resists
        // rolling.
        rb = GetComponent<Rigidbody>();
        rb.mass = 1500f;
        rb.drag = 1f;
        rb.angularDrag = 2f;
        rb.centerOfMass = new Vector3(0f, -0.5f, 0f);
    }

    /// <summary>
    /// Each matching door flips its own open flag and snaps to a fixed open or closed rotation. A
    /// transform matching none of the four is ignored.
    /// </summary>
    public void ToggleBackDoor(Transform door)
    {
        if (door == leftBackDoor)
        {
            if (leftbackdoorOpen)
            {
                leftbackdoorOpen = false;
                leftBackDoor.localRotation = Quaternion.Euler(3f, 3f, 0f);
            }
            else
            {
                leftbackdoorOpen = true;
                leftBackDoor.localRotation = Quaternion.Euler(-2.117f, 3.677f, 90f);
            }
        }
        if (door == rightBackDoor)
        {
            if (rightbackdoorOpen)
            {
                rightbackdoorOpen = false;
                rightBackDoor.localRotation = Quaternion.Euler(3f, -3f, 0f);
            }
            else
            {
                rightbackdoorOpen = true;
                rightBackDoor.localRotation = Quaternion.Euler(-2.117f, 3.677f, -90f);
            }
        }
        if (door == leftFrontDoor)
        {
            if (leftfrontdoorOpen)
            {
                leftfrontdoorOpen = false;
                leftFrontDoor.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else
            {
                leftfrontdoorOpen = true;
                leftFrontDoor.localRotation = Quaternion.Euler(0f, 0f, 90f);
            }
        }
        if (door == rightFrontDoor)
        {
            if (rightfrontdoorOpen)
            {
                rightfrontdoorOpen = false;
                rightFrontDoor.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else
            {
                rightfrontdoorOpen = true;
                rightFrontDoor.localRotation = Quaternion.Euler(0f, 0f, -90f);
            }
        }
    }

    public void PlayerGetInCar(Transform player)
    {
        playerInCar = true;
        playerTransform = player;
        // Trigger and kinematic settings stop the player's body from colliding with the van or
        // being pushed by it while parented to the seat.
        player.GetComponent<Collider>().isTrigger = true;
        player.GetComponent<Rigidbody>().isKinematic = true;
        player.SetParent(playerPosition);
        player.localPosition = new Vector3(0f, 0f, 0f);

    }

    private void Update()
    {
        if (playerInCar)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                // Parenting to playerExit and zeroing the local position moves the player to the
                // exit point; unparenting then keeps that world position.
                playerTransform.GetComponent<Collider>().isTrigger = false;
                playerTransform.GetComponent<Rigidbody>().isKinematic = false;
                playerTransform.SetParent(playerExit);
                playerTransform.localPosition = new Vector3(0f, 0f, 0f);
                playerTransform.SetParent(null);
                playerTransform = null;
                playerInCar = false;
            }
        }

        if (playerInCar)
        {
            // In the van's local frame, forward speed is the z value. W adds force only below
            // moveSpeed and S only above -moveSpeed, so with moveSpeed 10 a forward speed of 9
            // still accelerates.
            Vector3 velocity = transform.InverseTransformDirection(rb.velocity);

            if (Input.GetKey(KeyCode.W) && velocity.z < moveSpeed)
            {
                rb.AddForce(transform.forward * forceAmount * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.S) && velocity.z > -moveSpeed)
            {
                rb.AddForce(-transform.forward * forceAmount * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.A))
            {
                transform.Rotate(0, -rotateSpeed * Time.deltaTime, 0);
            }
            if (Input.GetKey(KeyCode.D))
            {
                transform.Rotate(0, rotateSpeed * Time.deltaTime, 0);
            }

            // The clamp caps total speed at moveSpeed, vertical included.
            rb.velocity = Vector3.ClampMagnitude(rb.velocity, moveSpeed);

            StabilizeVan();
        }
    }

    private void StabilizeVan()
    {
        // Rotates the van's up axis by the angle its current spin covers in half a second, then
        // crosses that with world up. The result is an axis that tilts the van back upright,
        // applied as torque scaled by 50.
        Vector3 desiredUp = Vector3.Cross(Quaternion.AngleAxis(rb.angularVelocity.magnitude * Mathf.Rad2Deg * 0.5f, rb.angularVelocity) * transform.up, Vector3.up);
        rb.AddTorque(desiredUp * 50f);
    }

    public void OnTriggerEnter(Collider col)
    {
        // This only counts while the player drives, and each NPC hit spawns one more police car.
        if (col.transform.CompareTag("NPC") && playerInCar)
        {
            col.transform.GetComponent<NPC>().Kill();
            GameObject.FindGameObjectWithTag("PoliceCarSpawner").GetComponent<PoliceCarSpawner>().SpawnCar();
        }
    }

    public void OnCollisionEnter(Collision col)
    {
        if (col.transform.CompareTag("PoliceCar") && playerInCar)
        {
            GameObject.FindGameObjectWithTag("EjectedFromVehicle").transform.GetChild(0).gameObject.SetActive(true);
            // Ejection repeats the E-key exit steps, so the player lands at playerExit.
            playerTransform.GetComponent<Collider>().isTrigger = false;
            playerTransform.GetComponent<Rigidbody>().isKinematic = false;
            playerTransform.SetParent(playerExit);
            playerTransform.localPosition = new Vector3(0f, 0f, 0f);
            playerTransform.SetParent(null);
            playerTransform = null;
            playerInCar = false;
            StartCoroutine(UnactivateEjectWarning());
        }
    }
    IEnumerator UnactivateEjectWarning()
    {
        yield return new WaitForSeconds(1f);
        GameObject.FindGameObjectWithTag("EjectedFromVehicle").transform.GetChild(0).gameObject.SetActive(false);
    }
}
