/*
 * Turns a loose part that lands on a "Water"-tagged object into a splash, sinks it below y = -3
 * and then destroys it.
 */
using UnityEngine;
using System.Collections;

public class FlyingParts : MonoBehaviour
{
    void OnCollisionEnter(Collision collision)
    {
        ContactPoint contact = collision.contacts[0];
        if (collision.transform.tag == "Water")
        {
            Destroy(transform.GetComponent<Rigidbody>());
            Destroy(transform.GetComponent<Collider>());
            Instantiate(ParticleEfects.WATERSPLASH, contact.point + new Vector3(0, 0.2f, 0), Quaternion.identity);
            StartCoroutine(sink());
        }
    }

    IEnumerator sink()
    {
        while (transform.position.y > -3)
        {
            // At 0.2 units per second along its own down axis, a part starting at y 0 takes about
            // 15 seconds to pass -3.
            transform.Translate(-Vector3.up * Time.deltaTime * 0.2f);
            yield return new WaitForFixedUpdate();
        }
        Destroy(gameObject);
    }
}
