/*
 * Fades in every AudioSource on this object from silence to the volume each source had at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundAmbientFadeIn : MonoBehaviour {

    void Start() {
        StartCoroutine(fadeIn());
    }

    IEnumerator fadeIn() {
        AudioSource[] aSources = transform.GetComponents<AudioSource>();
        Dictionary<AudioSource, float> aSourceMaxVolumes = new Dictionary<AudioSource, float>();
        foreach (AudioSource aSource in aSources) {
            aSourceMaxVolumes.Add(aSource, aSource.volume);
            aSource.volume = 0;
        }

        float step = 0;
        while (step < 1) {
            yield return null;
            // Step grows by 0.2 per second of frame time, so the fade lasts about five seconds;
            // each source's volume is that fraction of its saved volume.
            step += Time.deltaTime * 0.2f;
            for (int i = 0; i < aSources.Length; i++) {
                aSources[i].volume = step * aSourceMaxVolumes[aSources[i]];
            }
        }
    }

}
