/*
 * Squeaks and pushes a door away from anything whose tag starts with "Player" that enters its
 * trigger, at most once per second.
 */
using UnityEngine;

public class DoorSqueaker : MonoBehaviour
{
    float lastPlayed;

    private void OnCollisionEnter(Collision collision)
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.StartsWith("Player") && Time.time > lastPlayed + 1)
        {
            lastPlayed = Time.time;
            GetComponent<AudioSource>().Play();
            // The force points from the entering object to the door, so the door swings away from
            // it.
            GetComponent<Rigidbody>().AddForce((transform.position - other.transform.position).normalized * 250);
        }
    }
}
