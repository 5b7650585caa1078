/*
 * Each frame sets the map's local position from the player's world x and z, minus fixed offsets.
 */
using UnityEngine;

public class Minimap : MonoBehaviour
{
    public GameObject map;
    public GameObject player;
    void Update(){
        map.transform.localPosition = new Vector3(player.transform.position.x - 148.25f, player.transform.position.z - 135, 0);
    }
}
