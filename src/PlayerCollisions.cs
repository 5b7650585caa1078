/*
 * Calls Kill on this object's PlayerStatus whenever it collides with an object tagged PoliceCar or
 * Kill.
 */
using UnityEngine;

public class PlayerCollisions : MonoBehaviour
{
    public GameObject explosionVFX;
    void OnCollisionEnter(Collision col)
    {
        if(col.transform.CompareTag("PoliceCar"))
        {
            GetComponent<PlayerStatus>().Kill();
        }
        if(col.transform.CompareTag("Kill")){
            GetComponent<PlayerStatus>().Kill();
        }
    }
}
