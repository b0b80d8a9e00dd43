/*
 * Shows a warning image once, when the player first overlaps this trigger. The image grows from
 * zero to its authored scale, holds for 0.75 s, shrinks to zero and is hidden. The three flags run
 * as a state sequence inside one Update. Because first is never cleared, each instance plays the
 * sequence at most once.
 */
using UnityEngine;

public class scr_ExclamationMark : MonoBehaviour
{
    public Transform tr_image;
    Vector3 v3_image;
    float delta;
    bool bl_stay;
    bool bl_down;
    bool bl_up;
    bool first;

    public void Start()
    {
        // The authored scale is saved before hiding, because later steps scale the image down to
        // zero.
        v3_image = tr_image.localScale;
        tr_image.gameObject.SetActive(false);
    }

    void Update()
    {
        if (bl_up)
        {
            // Grows at 2 units/s; reaching the exact target moves on to the hold phase in the same
            // frame.
            tr_image.localScale = Vector3.MoveTowards(tr_image.localScale, v3_image, Time.deltaTime * 2f);
            if (tr_image.localScale == v3_image)
            {
                bl_stay = true;
                bl_up = false;
            }
        }
        if (bl_stay)
        {
            delta += Time.deltaTime;
            if (delta >= .75f)
            {
                bl_down = true;
                bl_stay = false;
                delta = 0f;
            }
        }
        if (bl_down)
        {
            // Shrinks three times faster than it grew, then deactivates the image.
            tr_image.localScale = Vector3.MoveTowards(tr_image.localScale, Vector3.zero, Time.deltaTime * 6f);
            if (tr_image.localScale == Vector3.zero)
            {
                bl_down = false;
                tr_image.gameObject.SetActive(false);
            }
        }
    }    
    
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player" && !first)
        {
            tr_image.localScale = Vector3.zero;
            tr_image.gameObject.SetActive(true);
            bl_up = true;
            first = true;
        }
    }
    /// <summary>
    /// Repeats the enter logic while the player stays inside, so the sequence starts even if the
    /// player was already overlapping; first stops it from restarting.
    /// </summary>
    public void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player" && !first)
        {
            tr_image.localScale = Vector3.zero;
            tr_image.gameObject.SetActive(true);
            bl_up = true;
            first = true;
        }
    }
}
