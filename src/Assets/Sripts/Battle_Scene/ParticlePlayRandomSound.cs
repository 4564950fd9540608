/*
 * On start, picks one clip at random from Clips and plays it through the object's AudioSource.
 */
using UnityEngine;

public class ParticlePlayRandomSound : MonoBehaviour {

	public AudioClip[] Clips;

	// Use this for initialization
	void Start () {
		AudioSource source = GetComponent<AudioSource>();
		source.clip = Clips[Random.Range(0,Clips.Length)];
		source.Play();
	}
}
