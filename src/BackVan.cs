/*
 * Makes objects tagged PickupItem children of this trigger while they are inside it, and unparents
 * any collider that leaves.
 */
using UnityEngine;

public class BackVan : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.transform.CompareTag("PickupItem"))
        {
            col.transform.SetParent(transform);
        }
    }
    void OnTriggerExit(Collider col)
    {
        col.transform.SetParent(null);
    }
}
