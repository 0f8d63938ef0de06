/*
 * Plays a named sound at this object's position whenever it starts colliding with an object whose
 * tag matches the configured one.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SoundOnCollide : MonoBehaviour
{
    public string collidesWithTag;

    public string playSound;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == collidesWithTag)
        {
            MasterAudio.PlaySound3DAtTransformAndForget(playSound, transform);
        }
    }
}
