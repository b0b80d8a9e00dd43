/*
 * Slides this object back and forth along x over moveDist, centred on its start, easing with Lerp.
 * It destroys every collider it touches that is not tagged Player, plays a sound, moves the
 * particle system to that spot and plays it, and can vibrate after a delay.
 */
using UnityEngine;

public class scr_wall : MonoBehaviour
{
    public float radius = 30;
    public float speed = 2.5f;
    public float moveDist = 5f;
    public float stärke = 1f;
    Transform tr;
    Vector3 v3_right;
    Vector3 v3_left;
    bool bl_hin;
    public float vibrateDelayTime;

    public ParticleSystem ps;

    private void Awake()
    {
        enabled = true;
    }
    void Start()
    {
        tr = transform;

        // For example, a start x of 10 with moveDist 5 gives v3_left.x = 7.5 and v3_right.x =
        // 12.5.
        v3_right = tr.position;
        v3_left = v3_right;
        v3_left.x -= moveDist / 2f;
        v3_right.x += moveDist / 2f;
    }

    void Update()
    {
        // bl_hin starts false, so the first move is toward v3_left.
        if (bl_hin)
        {
            // Lerp by speed·deltaTime covers a fraction of the remaining gap each frame and never
            // quite arrives, so the 0.25 tolerance decides when to turn back.
            tr.position = Vector3.Lerp(tr.position, v3_right, speed * Time.deltaTime);
            if (tr.position.x >= v3_right.x - 0.25f)
            {
                bl_hin = false;
            }
        }
        else
        {
            tr.position = Vector3.Lerp(tr.position, v3_left, speed * Time.deltaTime);
            if (tr.position.x <= v3_left.x + 0.25f)
            {
                bl_hin = true;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player")
        {
            scr_Sounds.aud.PlayOneShot(scr_Sounds.ac_enemy);
            // Vibrates only when both flags are true; bl_setVibrate is the toggle that VibState
            // flips.
            if (scr_Perm.bl_vibrate && scr_Perm.bl_setVibrate)
            {
                // Invoke finds the method by name, so this string must match Vibrate.
                Invoke("Vibrate", vibrateDelayTime);
            }
            Destroy(other.gameObject);
            // Destroy takes effect at the end of the frame, so other.transform can still be read
            // here.
            ps.transform.position = other.transform.position;
            ps.Play();
        }
    }

    void Vibrate()
    {
        Assets.Scripts.Commom.AndroidUtil.Vibrate(200);
    }
}
