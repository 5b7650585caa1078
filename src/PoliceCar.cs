/*
 * Sets an AIPath agent's destination to the player every physics step until returnToSpawn is set.
 * After that it silences its audio, drives to a fixed point and destroys itself once within 3
 * units of it.
 */
using Pathfinding;
using UnityEngine;

public class PoliceCar : MonoBehaviour
{
    public Transform player;
    AIPath aiPath;
    public bool returnToSpawn;

    void Start()
    {
        aiPath = GetComponent<AIPath>();
    }

    void FixedUpdate()
    {
        if (returnToSpawn == false)
        {
            aiPath.destination = player.position;
        }
        else if (returnToSpawn == true)
        {
            GetComponent<AudioSource>().enabled = false;
            aiPath.destination = new Vector3(56.2f, 0f, -29.5f);
            if (Vector3.Distance(transform.position, new Vector3(56.2f, 0f, -29.5f)) < 3f)
            {
                Destroy(gameObject);
            }
        }
    }
}
