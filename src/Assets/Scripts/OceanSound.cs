/*
 * Sets this object's AudioSource volume every 0.1 s from its height: y 0 gives 0.1 and y 50 gives
 * 0.05, so higher positions sound quieter.
 */
using UnityEngine;
using System.Collections;

public class OceanSound : MonoBehaviour {

    AudioSource aSource;
    Transform myTransform;

	// Use this for initialization
	void Start () {
        aSource = GetComponent<AudioSource>();
        myTransform = GetComponent<Transform>();
        StartCoroutine(update());
	}

    IEnumerator update() {
        while (true) {
            aSource.volume = (1-myTransform.position.y*0.01f) * 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
    }

}
