/*
 * Destroys its own GameObject length seconds after Start, using a coroutine that waits once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParticleSystemClear : MonoBehaviour
{
    public float length;
    public void Start()
    {
        StartCoroutine(Remove());
    }
    IEnumerator Remove()
    {
        yield return new WaitForSeconds(length);
        Destroy(gameObject);
    }
}
