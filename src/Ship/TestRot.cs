/*
 * Runs a turn test. move drives the object forward every frame and draws its trail, and after one
 * second RotateShip turns it toward DirFlag. After two seconds its pose, the flag position and
 * delay are passed to testRotClient.SpawnShip, which runs here as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestRot : MonoBehaviour
{
    public float Speed;
    public float RotationSpeed;

    public Transform DirFlag;

    public float delay;

    public TestRotClient testRotClient;

    /// <summary>
    /// Previous frame's position, the start of each trail segment.
    /// </summary>
    private Vector3 old = Vector3.zero;

    void Start()
    {
        StartCoroutine(move());
        Invoke("startRotateShip", 1);
        Invoke("sendMyPos", 2);
    }

    private void sendMyPos()
    {
        print("sendMyPos");
        StartCoroutine(testRotClient.SpawnShip(transform.position, transform.rotation, DirFlag.position, delay));
    }

    private IEnumerator move()
    {

        while (true)
        {
            transform.Translate(Vector3.forward * Speed * Time.deltaTime);

            Debug.DrawLine(transform.position, old, Color.green, 1000);
            old = transform.position;

            yield return null;
        }
       
    }

    private void startRotateShip()
    {
        StartCoroutine(RotateShip(DirFlag.position));
    }

    public IEnumerator RotateShip(Vector3 directionFlag)
    {
        Vector3 targetPos = new Vector3(directionFlag.x, transform.position.y, directionFlag.z);
        Quaternion targetRot = Quaternion.LookRotation(targetPos - transform.position);

        // The target is recomputed every frame because the object keeps moving and the bearing
        // shifts; the loop ends only when the rotation matches exactly.
        while (transform.rotation != targetRot)
        {
            targetPos = new Vector3(directionFlag.x, transform.position.y, directionFlag.z);
            targetRot = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * RotationSpeed);

            yield return null;
        }

    }
}
