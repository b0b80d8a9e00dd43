/*
 * Destroys any non-player object that enters its trigger. It plays a sound and a particle burst at
 * that spot and, when both vibration flags are on, vibrates after a delay. Start gives the child
 * can a world scale of one, whatever this object's scale, and centres it.
 */
using UnityEngine;

public class scr_Enemy : MonoBehaviour
{
    public ParticleSystem ps;
    public Transform tr_can;


    private void Start()
    {
        tr_can.SetParent(null);
        // With no parent, the local scale is the world scale, and reparenting keeps that world
        // scale.
        tr_can.localScale = Vector3.one;

        tr_can.SetParent(transform);
        tr_can.localPosition = Vector3.zero;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            scr_Sounds.aud.PlayOneShot(scr_Sounds.remove);
            if (scr_Perm.bl_vibrate)
            {
                if (scr_Perm.bl_setVibrate)
                {
                    // The delay comes from vibrateDelayTime, so the buzz follows the sound rather
                    // than coming with it.
                    Invoke("Vibrate", vibrateDelayTime);
                }
            }
            ps.Play();
            // The burst is moved to the object's position before that object is sent to the origin
            // and destroyed.
            ps.transform.position = other.transform.position;
            other.transform.position = Vector3.zero;
            Destroy(other.gameObject);
        }
    }
    private void Vibrate()
    {
        Assets.Scripts.Commom.AndroidUtil.Vibrate(200);
    }
    public float vibrateDelayTime = 0.2f;
}
