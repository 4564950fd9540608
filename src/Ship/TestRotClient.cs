/*
 * A coroutine that waits delay seconds and places the object at pos and rot. Within one frame, it
 * then plays delay seconds of motion in 0.02-second slices, moving forward and turning towards the
 * flag's point at the object's own height. After that it moves every frame, turning until it faces
 * that point, and draws its track in red.
 */
using System.Collections;
using UnityEngine;

public class TestRotClient : MonoBehaviour
{
    public float Speed;
    public float RotationSpeed;

    public IEnumerator SpawnShip(Vector3 pos, Quaternion rot, Vector3 directionFlag, float delay)
    {
        yield return new WaitForSeconds(delay);

        transform.position = pos;
        transform.rotation = rot;

        float precision = 0.02f;
        Vector3 targetPos;
        Quaternion targetRot;

        // With delay 1 this runs about 50 slices (1 / 0.02), or one more if the float sum falls
        // short; each slice moves Speed × 0.02 and turns at most RotationSpeed × 0.02 degrees.
        for (float i = 0f; i < delay; i += precision)
        {
            transform.Translate(Vector3.forward * precision * Speed);

            targetPos = new Vector3(directionFlag.x, transform.position.y, directionFlag.z);
            targetRot = Quaternion.LookRotation(targetPos - transform.position);
            if (transform.rotation != targetRot)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, precision * RotationSpeed);
        }

        Vector3 old = transform.position;
        bool isRotating = true;
        // The loop never ends, so the coroutine runs until it is stopped or its object is
        // destroyed.
        while (true)
        {
            transform.Translate(Vector3.forward * Speed * Time.deltaTime);

            if (isRotating)
            {
                targetPos = new Vector3(directionFlag.x, transform.position.y, directionFlag.z);
                targetRot = Quaternion.LookRotation(targetPos - transform.position);
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * RotationSpeed);
                // Once the rotation equals the target, turning stops for good, and the ship then
                // only moves straight.
                isRotating = transform.rotation != targetRot;
            }

            // Each segment stays drawn for 1000 seconds.
            Debug.DrawLine(transform.position, old, Color.red, 1000);
            old = transform.position;

            yield return null;
        }
    }
}
