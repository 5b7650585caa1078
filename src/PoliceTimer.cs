/*
 * Drains a slider from 1 to 0 over 60 seconds, for example 0.75 after 15 seconds. It then sends
 * its linked car back to spawn and destroys itself; destroying it earlier stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PoliceTimer : MonoBehaviour
{
    public GameObject car;
    public Slider slider;
    public void Start()
    {
        StartCoroutine(WaitSeconds());
    }

    IEnumerator WaitSeconds()
    {
        float TotalTime = 60f;
        float Elapsed = 0f;

        while (TotalTime > Elapsed)
        {
            Elapsed += Time.deltaTime;
            slider.value = 1f - (Elapsed / TotalTime);
            yield return null;
        }

        if (TotalTime <= Elapsed)
        {
            car.GetComponent<PoliceCar>().returnToSpawn = true;
            Destroy(gameObject);
        }
    }
}
