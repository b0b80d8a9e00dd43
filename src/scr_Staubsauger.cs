/*
 * Pulls objects tagged Person toward this trigger's centre. On entering, and on each physics step
 * while they stay inside, it sets their Rigidbody velocity to 15 units per second along the flat
 * direction to this object.
 */
using UnityEngine;

public class scr_Staubsauger : MonoBehaviour
{
    Transform tr;
    Vector3 v3_dir;
    void Start()
    {
        tr = transform;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Person")
        {
            v3_dir = tr.position - other.transform.position;
            // y is zeroed before normalising, so the full 15 is horizontal; the assigned velocity
            // also clears any vertical speed.
            v3_dir.y = 0;
            v3_dir = Vector3.Normalize(v3_dir);

            // Needs a Rigidbody on the object. At the exact centre the direction is zero, so
            // Normalize gives a zero vector and the object stops.
            other.GetComponent<Rigidbody>().velocity = v3_dir * 15f;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Person")
        {
            v3_dir = tr.position - other.transform.position;
            v3_dir.y = 0;
            v3_dir = Vector3.Normalize(v3_dir);

            other.GetComponent<Rigidbody>().velocity = v3_dir * 15f;
        }
    }
}
