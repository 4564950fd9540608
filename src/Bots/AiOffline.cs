/*
 * Drives a ship without a NavMesh. RotateShip turns and moves it every frame toward shipDirection,
 * while choseDirection picks the nearest enemy target point every choseDirectionSpeed seconds.
 * choseDirection replaces shipDirection only after checking the route against MountainsLayer
 * twice: first with a straight Linecast, then with a short simulated turn-and-move path traced by
 * the helper transform refTra. Both coroutines share shipDirection, and refTra must exist before
 * choseDirection runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AiOffline : MonoBehaviour
{
    private Transform targetPoint;


    public float Speed;
    public float RotationSpeed;
    public Transform DirectionForward;
    private Vector3 shipDirection;

    public float choseDirectionSpeed;


    public int collisionDistance;
    public LayerMask MountainsLayer;


    private Transform refTra;

    private void Start()
    {
        // Start heading toward DirectionForward so the ship moves before any target is chosen.
        shipDirection = DirectionForward.position;

        // Empty child object used only as a movable probe for simulating the ship's future path.
        refTra = new GameObject().transform;
        refTra.parent = transform;

        StartCoroutine("choseDirection");
        StartCoroutine("RotateShip");
    }

    private Transform findEnemyShip()
    {
        List<GameObject> enemyShips = new List<GameObject>();

        foreach (GameObject point in GameObject.FindGameObjectsWithTag("TargetPoint"))
        {
            if (point.transform.root != transform && point.activeSelf)
                enemyShips.Add(point);
        }


        Transform enemyShip = null;

        if (enemyShips.Count == 0) return enemyShip;

        // Only candidates closer than 10000 units can be chosen.
        float enemyShipDistance = 10000;


        foreach (GameObject o in enemyShips)
        {
            float distance = Vector3.Distance(transform.position, o.transform.position);

            if (distance < enemyShipDistance)
            {
                enemyShipDistance = distance;
                enemyShip = o.transform;
            }
        }

        return enemyShip;
    }

    private IEnumerator RotateShip()
    {
        while (true)
        {
            // The target is flattened to the ship's height so the look rotation only changes yaw.
            Vector3 targetPos = new Vector3(shipDirection.x, transform.position.y, shipDirection.z);
            Quaternion targetRot = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * RotationSpeed);
            transform.Translate(Vector3.forward * Time.deltaTime * Speed);

            // Once the heading is reached, the goal resets to DirectionForward's current position
            // and the ship keeps following that point.
            if (transform.rotation == targetRot)
                shipDirection = DirectionForward.position;
            yield return null;
        }
    }

    private IEnumerator choseDirection()
    {
        while (true)
        {
            Transform enemyShip = findEnemyShip();
            if (enemyShip != null)
            {
                Vector3 targetPos = enemyShip.position;

                // When closer than collisionDistance, aim at a point 20 units to the left or right
                // instead, whichever lies farther from the enemy. For example, with the enemy
                // ahead and to the right, the right point is nearer to it, so the left point is
                // chosen.
                if (Vector3.Distance(transform.position, targetPos) < collisionDistance)
                {
                    if (Vector3.Distance(transform.TransformPoint(Vector3.right*20), targetPos) >
                        Vector3.Distance(transform.TransformPoint(-Vector3.right*20), targetPos))
                        targetPos = transform.TransformPoint(Vector3.right*20);
                    else
                        targetPos = transform.TransformPoint(-Vector3.right*20);
                }

                Debug.DrawLine(transform.position, targetPos, Color.green, 3);

                // A direct line through mountains discards this target and keeps the previous
                // direction.
                if (!Physics.Linecast(transform.position, targetPos, MountainsLayer))
                {
                    bool isPathClear = true;

                    // The probe starts from the ship's current pose.
                    refTra.position = transform.position;
                    refTra.rotation = transform.rotation;

                    // The probe's step equals Speed, so the loop runs six times, each leg moving
                    // Speed*Speed units and turning up to Speed*RotationSpeed degrees. With Speed
                    // 5 that is six 25-unit legs, each turning at most 5*RotationSpeed degrees.
                    float precision = Speed;

                    for (float i = 0f; i < precision*6; i += precision)
                    {
                        Vector3 refPos = refTra.position;

                        refTra.Translate(Vector3.forward*precision*Speed);

                        Vector3 targetP = new Vector3(targetPos.x, transform.position.y, targetPos.z);
                        Quaternion targetR = Quaternion.LookRotation(targetP - refTra.position);
                        refTra.rotation = Quaternion.RotateTowards(refTra.rotation, targetR, precision*RotationSpeed);

                        Debug.DrawLine(refPos, refTra.position, Color.green, 5);

                        // Any leg crossing MountainsLayer rejects the target.
                        if (Physics.Linecast(refPos, refTra.position, MountainsLayer))
                        {
                            isPathClear = false;
                            break;
                        }

                        refPos = refTra.position;
                    }

                    // Only a fully clear simulated route updates the heading that RotateShip
                    // follows.
                    if (isPathClear)
                        shipDirection = targetPos;
                }
            }

            yield return new WaitForSeconds(choseDirectionSpeed);
        }
    }
}
