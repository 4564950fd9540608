/*
 * Makes a ship fragment splash, stop emitting and sink once it hits the collider named
 * "WaterProDaytime".
 */
using UnityEngine;
using System.Collections;

public class ExplosionShipParts : MonoBehaviour
{
    public GameObject WaterSplash;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name == "WaterProDaytime")
        {
            Instantiate(WaterSplash, collision.contacts[0].point, Quaternion.identity);
            // Removing the collider and rigidbody stops further collisions and physics, so only
            // translation moves the part from here on.
            Destroy(GetComponent<Collider>());
            Destroy(GetComponent<Rigidbody>());
            GetComponentInChildren<EllipsoidParticleEmitter>().emit = false;
            StartCoroutine(sink());
        }
    }

    IEnumerator sink()
    {
        while (true)
        {
            // Moves down its own axes at 2 units per second, and the loop never ends on its own.
            transform.Translate(Vector3.down * Time.deltaTime * 2);
            yield return null;
        }
    }
}
