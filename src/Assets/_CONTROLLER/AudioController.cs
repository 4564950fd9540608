/*
 * Plays one-shot positional sound effects. Each public method picks a random clip from its array,
 * and playSound spawns a copy of the AudioEmiter prefab at the position, plays the clip on it, and
 * destroys the copy after the clip's length. Each array needs at least one clip and the prefab
 * needs an AudioSource.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {

    public GameObject AudioEmiter;
    public AudioClip[] EnemyGuns;
    public AudioClip[] LongRangeGuns;
    public AudioClip[] ShortRangeGuns;
    public AudioClip[] ShipHits;
    public AudioClip[] ShipDestroyed;

    public void PlayEnemyGun(Vector3 pos) {
        playSound(pos, EnemyGuns[Random.Range(0, EnemyGuns.Length)]);
    }
    public void PlayLongRangeGun(Vector3 pos) {
        playSound(pos, LongRangeGuns[Random.Range(0, LongRangeGuns.Length)]);
    }
    public void PlayShortRangeGun(Vector3 pos) {
        playSound(pos, ShortRangeGuns[Random.Range(0, ShortRangeGuns.Length)]);
    }
    public void PlayShipHit(Vector3 pos) {
        playSound(pos, ShipHits[Random.Range(0, ShipHits.Length)]);
    }
    public void PlayShipDestroyed(Vector3 pos) {
        playSound(pos, ShipDestroyed[Random.Range(0, ShipDestroyed.Length)]);
    }


    void playSound(Vector3 pos, AudioClip aClip) {

        GameObject audEmt = (GameObject)Instantiate(AudioEmiter, pos, Quaternion.identity);
        AudioSource aSource = audEmt.GetComponent<AudioSource>();
        aSource.clip = aClip;

        aSource.Play();
        Destroy(audEmt, aClip.length);
    }
}
