/*
 * Creates one police car at the spawner's position and points it at the object tagged Player. It
 * pairs the car with a countdown slider whose PoliceTimer holds a reference to that car.
 */
using UnityEngine;

public class PoliceCarSpawner : MonoBehaviour
{
    public GameObject policeCar;
    public GameObject policeCarHolder;
    public GameObject policeCarSlider;
    public GameObject policeCarSliderHolder;

    public void SpawnCar()
    {
        GameObject carclone = Instantiate(policeCar, transform.position, Quaternion.identity);
        carclone.GetComponent<PoliceCar>().player = GameObject.FindGameObjectWithTag("Player").transform;
        carclone.transform.SetParent(policeCarHolder.transform);
        GameObject sliderclone = Instantiate(policeCarSlider, transform.position, Quaternion.identity);
        sliderclone.transform.localPosition = new Vector3(0, 0, 0);
        sliderclone.transform.SetParent(policeCarSliderHolder.transform);
        // Scale is reset after parenting because SetParent keeps the world transform, which
        // changes the local scale under a scaled parent.
        sliderclone.transform.localScale = new Vector3(1f, 1f, 1f);
        sliderclone.transform.GetComponent<PoliceTimer>().car = carclone;
    }
}
