/*
 * Plays the shoot and fail clips at this object's position through a static reference that each
 * instance sets in Start, so the instance started most recently is the one used.
 */
using UnityEngine;

public class ScriptsMusic : MonoBehaviour
{
    public static ScriptsMusic scriptsMusic;

    public AudioClip shoot;
    public AudioClip fail;

    // Use this for initialization
    void Start()
    {
        if (scriptsMusic != null)
        {
            Debug.Log("scriptsMusic = null");
        }
        scriptsMusic = this;
    }

    public void Shoot()
    {
        MakeSound(shoot);
    }

    public void Fail()
    {
        MakeSound(fail);
    }

    public void MakeSound(AudioClip originalClip)
    {
        AudioSource.PlayClipAtPoint(originalClip, transform.position);
    }
}
