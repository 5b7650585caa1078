/*
 * Runs the player's look-and-press interactions each frame. A 5-unit ray from the camera finds
 * what the player faces, and key presses then pick up or drop items, open donut boxes, toggle van
 * and building doors, enter the van or start a delivery. The held item lives in itemHolding, which
 * gates pickup and drop. Starting a delivery sets PlayerStatus.doingDelivery, which blocks another
 * start until that flag is cleared.
 */
using TMPro;
using UnityEngine;

public class PlayerPickupItem : MonoBehaviour
{
    public Transform holder;
    public Transform cam;
    private int LayerNoCollision;
    private int LayerDefault;
    private int LayerNoHitIgnoreRaycast;
    public Transform itemHolding;
    public GameObject donutbox;

    private void Awake()
    {
        LayerNoCollision = LayerMask.NameToLayer("NoCollision");
        LayerDefault = LayerMask.NameToLayer("Default");
        LayerNoHitIgnoreRaycast = LayerMask.NameToLayer("NoHitIgnoreRaycast");
    }

    private void Update()
    {
        // The held item is re-parented and reset to its PickupItem.pickupPosition every frame, so
        // it snaps back if anything moved it.
        if (itemHolding != null)
        {
            itemHolding.SetParent(holder);
            itemHolding.localPosition = itemHolding.GetComponent<PickupItem>().pickupPosition;
        }

        RaycastHit hit;
        if (Physics.Raycast(cam.position, cam.forward, out hit, 5f))
        {
            // Pickup needs F, the PickupItem tag and empty hands. Making the item kinematic stops
            // physics from moving it while it follows the holder.
            if (hit.collider.transform.CompareTag("PickupItem") && Input.GetKeyDown(KeyCode.F) && itemHolding == null)
            {
                hit.collider.transform.GetComponent<Rigidbody>().isKinematic = true;
                hit.collider.transform.gameObject.layer = LayerNoCollision;
                hit.collider.transform.SetParent(holder);
                hit.collider.transform.localRotation = Quaternion.Euler(hit.collider.transform.GetComponent<PickupItem>().pickupRotation);
                itemHolding = hit.collider.transform;
                hit.collider.transform.localPosition = hit.collider.transform.GetComponent<PickupItem>().pickupPosition;
            }

            if (hit.collider.transform.GetComponent<Identifier>() != null && hit.collider.transform.GetComponent<Identifier>().idstr == "donutbox" && Input.GetKeyDown(KeyCode.E))
            {
                Donut_Box db = hit.collider.transform.GetComponent<Donut_Box>();
                if (db.closed)
                {
                    db.Open();
                }
                else
                {
                    db.Close();
                }
            }

            if (hit.collider.transform.CompareTag("Van door") && Input.GetKeyDown(KeyCode.F))
            {
                // Van door colliders sit two levels below the Van, so the grandparent is used. The
                // hit transform is passed so ToggleBackDoor can match it against its door fields.
                hit.collider.transform.parent.parent.GetComponent<Van>().ToggleBackDoor(hit.collider.transform);
            }

            if (hit.collider.transform.CompareTag("Drivers Seat") && Input.GetKeyDown(KeyCode.F))
            {
                hit.collider.transform.parent.GetComponent<Van>().PlayerGetInCar(transform);
            }

            if (hit.collider.transform.CompareTag("Door") && Input.GetKeyDown(KeyCode.F))
            {
                // This compares the quaternion's y component, not an angle. It is 0 at 0° and
                // about 0.707 at 90°, so each F press flips the parent between the two rotations.
                if (hit.collider.transform.parent.localRotation.y == 0f)
                {
                    hit.collider.transform.parent.localRotation = Quaternion.Euler(0f, 90f, 0f);
                }
                else
                {
                    hit.collider.transform.parent.localRotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }

            if (hit.collider.transform.GetComponent<Identifier>() != null && hit.collider.transform.GetComponent<Identifier>().idstr == "dave" && !GetComponent<PlayerStatus>().doingDelivery && Input.GetKeyDown(KeyCode.F))
            {
                // Random.Range with ints excludes the upper bound, so one of child indices 0 to 46
                // is chosen.
                int x = Random.Range(0, 47);
                DeliverySpot ds = GameObject.FindGameObjectWithTag("DeliverySpots").transform.GetChild(x).GetComponent<DeliverySpot>();
                ds.transform.GetChild(0).gameObject.SetActive(true);
                ds.transform.GetComponent<Collider>().enabled = true;
                // One box is spawned per unit of amountNeeded, all at the same fixed world
                // position. For example, amountNeeded 3 gives three boxes.
                for (int i = 0; i < ds.amountNeeded; i++)
                {
                    Instantiate(donutbox, new Vector3(-43.43064f, 0.79f, -57.547f), Quaternion.identity);
                }
                GetComponent<PlayerStatus>().doingDelivery = true;
            }
        }

        if (itemHolding != null && Input.GetKeyDown(KeyCode.Q))
        {
            // The item is nudged 0.25 along the holder's local z before it is returned to physics
            // and the Default layer and unparented.
            itemHolding.localPosition += new Vector3(0f, 0f, 0.25f);
            itemHolding.GetComponent<Rigidbody>().isKinematic = false;
            itemHolding.gameObject.layer = LayerDefault;
            itemHolding.SetParent(null);
            itemHolding = null;
        }
    }
}
