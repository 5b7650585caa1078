/*
 * Tracks whether the player is dead or on a delivery, and runs death and respawn. Kill marks the
 * player dead, shows the death screen, disables physics and starts two coroutines: one tips the
 * body over, the other counts down ten seconds before restoring the player. Respawn also halves
 * the displayed money and ends the police pursuit by destroying the timers and sending each car
 * back to spawn.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour
{
    public bool doingDelivery;
    public bool dead;

    public void Kill()
    {
        // The dead flag makes repeat calls during the death sequence do nothing, so the coroutines
        // never start twice.
        if (dead) { return; }

        dead = true;
        GameObject.FindGameObjectWithTag("DeathScreen").transform.GetChild(0).gameObject.SetActive(true);
        GetComponent<Rigidbody>().isKinematic = true;
        GetComponent<Collider>().isTrigger = true;
        StartCoroutine(KillRotate());
        StartCoroutine(Respawn());
    }

    IEnumerator KillRotate()
    {
        float Duration = 0.5f;
        float Elapsed = 0f;

        while (Duration > Elapsed)
        {
            // Rotation is applied per frame, not per second, so the total tilt depends on frame
            // rate. At 60 fps, about 30 frames give roughly 45 degrees.
            transform.Rotate(-1.5f, 0, 0);
            Elapsed += Time.deltaTime;
            yield return null;
        }
    }
    IEnumerator Respawn()
    {
        TMP_Text text = GameObject.FindGameObjectWithTag("DeathScreen").transform.GetChild(0).GetChild(0).GetComponent<TMP_Text>();
        text.text = "respawning in 10";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 9";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 8";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 7";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 6";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 5";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 4";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 3";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 2";
        yield return new WaitForSeconds(1);
        text.text = "respawning in 1";
        yield return new WaitForSeconds(1);
        dead = false;
        transform.localRotation = Quaternion.Euler(0, 0, 0);
        transform.localPosition = new Vector3(-35.5f, 0f, -123.5f);
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Collider>().isTrigger = false;
        GameObject.FindGameObjectWithTag("DeathScreen").transform.GetChild(0).gameObject.SetActive(false);
        TMP_Text moneyText = GameObject.FindGameObjectWithTag("Money").GetComponent<TMP_Text>();
        // Money is read back from the on-screen text, so that text must parse as a number. For
        // example, "250" becomes 125.
        float money = float.Parse(moneyText.text) / 2;
        moneyText.text = money.ToString();

        foreach (Transform timer in GameObject.FindGameObjectWithTag("PoliceTimers").transform)
        {
            Destroy(timer.gameObject);
        }
        foreach (Transform policecar in GameObject.FindGameObjectWithTag("PoliceCarHolder").transform)
        {
            policecar.gameObject.GetComponent<PoliceCar>().returnToSpawn = true;
        }
    }
}
