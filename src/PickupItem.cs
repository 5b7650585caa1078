using UnityEngine;

public class PickupItem : MonoBehaviour
{
    // The item's pose in the holder while it is carried.
    public Vector3 pickupPosition;
    public Vector3 pickupRotation;
}
