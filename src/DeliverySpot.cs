/*
 * Runs one delivery drop-off point. While its first child is active, the order is open: it spawns
 * one donut icon on the minimap and accepts donut boxes from the player standing in its trigger. A
 * shared on-screen counter shows boxes received over boxes needed. When the count matches, the
 * spot pays out, clears the player's delivery flag, hides its first child and rolls a new order
 * size. The spawnedMinimap flag links Update and the trigger so each open order gets a single
 * icon.
 */
using UnityEngine;
using TMPro;

public class DeliverySpot : MonoBehaviour
{
    public int amountNeeded;
    public int amountRecieved;
    GameObject amountOfDonutsWanted;
    void Start()
    {
        // Integer Random.Range excludes the maximum, so an order needs 1 to 4 donuts.
        amountNeeded = Random.Range(1, 5);
        amountOfDonutsWanted = GameObject.FindGameObjectWithTag("AmountOfDonutsWanted").transform.GetChild(0).gameObject;
    }
    public AudioClip moneySFX;
    public GameObject moneyVFX;
    public GameObject donutMinimap;
    public GameObject minimap;
    GameObject donut;
    bool spawnedMinimap;
    void Update(){
        // The flag stops a new icon from being spawned every frame while the order stays open.
        if(transform.GetChild(0).gameObject.activeInHierarchy && spawnedMinimap == false){
            donut = Instantiate(donutMinimap, transform.position, Quaternion.identity);
            donut.transform.SetParent(minimap.transform.GetChild(0).GetChild(0));
            // World x and z become the icon's local x and y, with x shifted by 22.5; for example,
            // a spot at x 30, z 10 lands at (7.5, 10).
            donut.transform.localPosition = new Vector3(transform.position.x - 22.5f, transform.position.z, 0);
            donut.transform.localScale = new Vector3(1, 1, 1);
            spawnedMinimap = true;
        }
    }
    void OnTriggerStay(Collider col){
        if(transform.GetChild(0).gameObject.activeInHierarchy)
        {
            if(col.transform.CompareTag("Player"))
            {
                amountOfDonutsWanted.SetActive(true);
                amountOfDonutsWanted.GetComponent<TMP_Text>().text = amountRecieved.ToString() + "/" + amountNeeded.ToString();
                // Only a Donut_Box on the first child three levels below the player counts; other
                // held items are left in hand.
                if(col.transform.GetComponent<PlayerPickupItem>().itemHolding != null && col.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Donut_Box>())
                {
                    // The hand is emptied below, so each held box is counted once.
                    amountRecieved++;
                    col.transform.GetComponent<PlayerPickupItem>().itemHolding = null;
                    Destroy(col.transform.GetChild(0).GetChild(0).GetChild(0).gameObject);
                }
                // Refreshes the counter after a handover so the new count shows in the same step.
                amountOfDonutsWanted.GetComponent<TMP_Text>().text = amountRecieved.ToString() + "/" + amountNeeded.ToString();
                // Payout happens only when the received count equals the needed amount exactly.
                if(amountNeeded == amountRecieved)
                {
                    GameObject.FindGameObjectWithTag("Player").GetComponent<SFXPlayer>().PlayClip(moneySFX);
                    // This pays 5 per donut, e.g. 3 donuts add 15. The Money text holds the
                    // balance and must parse as a float, as the respawn writes it halved.
                    GameObject.FindGameObjectWithTag("Money").GetComponent<TMP_Text>().text = (float.Parse(GameObject.FindGameObjectWithTag("Money").GetComponent<TMP_Text>().text) + (5 * amountRecieved)).ToString();
                    col.transform.GetComponent<PlayerStatus>().doingDelivery = false;
                    amountRecieved = 0;
                    // Hiding the first child closes the order, which stops both this trigger logic
                    // and the icon spawn until the child is shown again.
                    transform.GetChild(0).gameObject.SetActive(false);
                    amountNeeded = Random.Range(1, 5);
                    GameObject effect = Instantiate(moneyVFX, new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z), Quaternion.identity);
                    effect.transform.SetParent(transform);
                    // Sets the world position again after parenting, keeping the effect 1.5 units
                    // above the spot.
                    effect.transform.position = new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z);
                    // Removing the icon and clearing the flag lets Update spawn a fresh icon when
                    // the order reopens.
                    Destroy(donut);
                    spawnedMinimap = false;
                }
            }
        }
    }
    void OnTriggerExit(Collider col){
        if(col.transform.CompareTag("Player"))
        {
            // Hides the shared counter once the player leaves this spot.
            amountOfDonutsWanted.SetActive(false);
        }
    }
}
