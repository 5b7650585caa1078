/*
 * Each physics step shows the availability mark only while the player's status reports no delivery
 * in progress.
 */
using UnityEngine;

public class Dave : MonoBehaviour
{
    public Transform player;
    public GameObject availablemark;
    public void FixedUpdate(){
        if(!player.GetComponent<PlayerStatus>().doingDelivery){
            availablemark.SetActive(true);
            return;
        }
        availablemark.SetActive(false);
    }
}
