/*
 * Plays the ship's rope sound while enabled and, every 0.1 seconds, lowers its volume as the
 * distance between the ship and the main camera grows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundShipRopes : MonoBehaviour
{
    private AudioSource aSource;
    private Transform myTransform;

    private Transform mainCameraTransform;
    private float maxDistance = 1000;

    private void Awake()
    {
        aSource = GetComponent<AudioSource>();
        myTransform = GetComponent<Transform>();

        mainCameraTransform = Camera.main.transform;
        Gun deckGun = GetComponent<HUDController>().DeckGun;
        // The reference distance is the gap between the deck gun's camera place and its pivot, and
        // it replaces the default of 1000.
        maxDistance = Vector3.Distance(deckGun.PlaceForCamera.position, deckGun.GunCameraPivot.position);
    }

    private void OnEnable()
    {
        aSource.enabled = true;
        aSource.Play();
        StartCoroutine(update());
    }

    private IEnumerator update()
    {
        while (true)
        {
            // Volume falls from 0.2 at the camera to 0.1 at maxDistance; half of maxDistance gives
            // 0.15.
            aSource.volume = (1.0f - Vector3.Distance(myTransform.position, mainCameraTransform.position) / maxDistance * 0.5f) * 0.2f;
            yield return new WaitForSeconds(0.1f);
        }
    }
}
