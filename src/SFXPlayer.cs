using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    /// <summary>
    /// Plays the clip once through the AudioSource on this object.
    /// </summary>
    public void PlayClip(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
