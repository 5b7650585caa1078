using UnityEngine;

public class Identifier : MonoBehaviour
{
    // What the player's interaction ray recognises this object as, e.g. "donutbox" or "dave".
    public string idstr;
}
