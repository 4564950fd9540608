/*
 * Drives a computer-controlled ship, but only on the master client. StartAi starts two coroutines
 * that repeatedly look up the nearest active TargetPoint not belonging to this ship. One steers
 * toward that target and the other fires the long-range gun at a point ahead of it. Steering first
 * simulates the ship's own turn against MountainsLayer with a helper transform, and only hands the
 * new heading to ShipController when the path is clear. Start must have created that helper before
 * steering runs, and MapEnd or a later StartAi call stops both loops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AI : MonoBehaviour {

    Transform targetPoint;
    ShipController shipController;
    public Gun LongRangeGun;
    /// <summary>
    /// Base interval in seconds between steering decisions; each wait adds a random offset between
    /// -0.5 and 0.5.
    /// </summary>
    public float choseDirectionSpeed;
    float LongRangeRateOfFire;
    /// <summary>
    /// Half-width of the random offset added sideways and along the lead axis of each aim point.
    /// </summary>
    public float accuracy;
    /// <summary>
    /// When the target is closer than this, the AI steers to a side point instead of straight at
    /// it.
    /// </summary>
    public int collisionDistance;
    public LayerMask MountainsLayer;
    
    /// <summary>
    /// Helper transform, parented to this ship in Start, that choseDirection moves around to test a
    /// turn without moving the ship.
    /// </summary>
    Transform refTra;

    /// <summary>
    /// Number of shots in each volley, spaced 0.1 to 1 seconds apart.
    /// </summary>
    public int NumbOfLongRGuns;

    
    void Awake() {
        shipController = GetComponent<ShipController>();
    }

    
    void Start() {
        refTra = new GameObject().transform;
        refTra.parent = transform;

    }

    /// <summary>
    /// Photon callback; StartAi only runs the loops on the master, so they are restarted here when
    /// the master role moves to this client.
    /// </summary>
    void OnMasterClientSwitched(PhotonPlayer newMasterClient) {

        StartAi();
    }

    public void MapEnd() {
        StopAllCoroutines();
    }

    public void StartAi() {

        if (PhotonNetwork.isMasterClient) {
            // Stopping first keeps a repeated StartAi call from stacking duplicate loops.
            StopAllCoroutines();
            StartCoroutine("choseDirection");

            // Zeroes the gun's rate-of-fire value before the firing loop starts; the loop sets its
            // own pace with random waits.
            LongRangeGun.RateOfFire = 0.0f;
            StartCoroutine("ShootLongRangeGun");
        }
    }

    /// <summary>
    /// Returns the closest active TargetPoint whose root is not this ship, or null when there is
    /// none. Targets 10000 units or more away are never picked, so null also comes back when every
    /// target is that far.
    /// </summary>
    Transform findEnemyShip() {
        List<GameObject> targetList = new List<GameObject>();

        GameObject[] targetarray = GameObject.FindGameObjectsWithTag("TargetPoint");
        for (int i = 0; i < targetarray.Length; i++) {
            if(targetarray[i].transform.root != transform && targetarray[i].activeSelf) {
                targetList.Add(targetarray[i]);
            }
        }

        Transform target = null;
        if (targetList.Count == 0) {
            return target;
        }
        // Find closest
        float closestDistance = 10000;
        for (int i = 0; i < targetList.Count; i++) {
            
            float distance = Vector3.Distance(transform.position, targetList[i].transform.position);

            if (distance < closestDistance) {
                closestDistance = distance;
                target = targetList[i].transform;
            }
        }
        return target;
    }

    /// <summary>
    /// Every 5 to 10 seconds fires a volley at the nearest target. The target is checked again
    /// before each shot because it may be destroyed during the waits between shots.
    /// </summary>
    IEnumerator ShootLongRangeGun() {

        while(true) {
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
            Transform enemyShip = findEnemyShip();
            if (enemyShip != null) {

                for (int i = 0; i < NumbOfLongRGuns; i++) {
                    if (enemyShip) {
                        aiShootLongRange(enemyShip);
                    }
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1f));
                }
            }
        }
    }

    /// <summary>
    /// Fires only when the target is strictly between MinRange and MaxRange. The target point is
    /// moved along its ship's local z to lead the shot: speed times FlightTime plus 5, so speed 4
    /// and flight time 3 gives z = 17. It is then jittered by up to accuracy on x and z, and its
    /// world position becomes the aim.
    /// </summary>
    void aiShootLongRange(Transform enemyShip) {

        float distance = Vector3.Distance(transform.position, enemyShip.position);
        if (distance < LongRangeGun.MaxRange && distance > LongRangeGun.MinRange) {
            float time = LongRangeGun.CannonBall.GetComponent<BallLongRange>().FlightTime;
            enemyShip.localPosition = new Vector3(0, 0, enemyShip.root.GetComponent<ShipController>().Speed * time + 5);

            
            enemyShip.localPosition = new Vector3(UnityEngine.Random.Range(-accuracy, accuracy), 0, enemyShip.localPosition.z + UnityEngine.Random.Range(-accuracy, accuracy));
            LongRangeGun.ShootLongRange(enemyShip.position);
        }


    }

    /// <summary>
    /// Steering loop: each decision aims at the nearest target, or, when the target is inside
    /// collisionDistance, at a point 20 units to this ship's left or right.
    /// </summary>
    IEnumerator choseDirection() {

        while(true) {

            yield return new WaitForSeconds(choseDirectionSpeed + UnityEngine.Random.Range(-0.5f, 0.5f));
            Transform enemyShip = findEnemyShip();
            if (enemyShip != null) {
                Vector3 newTarget = enemyShip.position;
                // Collistion si shimnat spre ship
                if (Vector3.Distance(transform.position, newTarget) < collisionDistance) {

                    // Takes the side point that lies farther from the enemy, so the ship turns
                    // away from it.
                    if (Vector3.Distance(transform.TransformPoint(Vector3.right * 20f), newTarget) > Vector3.Distance(transform.TransformPoint(-Vector3.right * 20f), newTarget)) {
                        newTarget = transform.TransformPoint(Vector3.right * 20f);
                    } else {
                        newTarget = transform.TransformPoint(-Vector3.right * 20f);
                    }
                }

                Debug.DrawLine(transform.position, newTarget, Color.green, 3f);
                // If mountains block the straight line, this decision is skipped; otherwise the
                // turn itself is simulated below.
                if (!Physics.Linecast(transform.position, newTarget, MountainsLayer)) {
                    bool isPathClear = true;

                    /// Permite drawing incercand locul unde ship-ul ar trece
                    refTra.position = transform.position;
                    refTra.rotation = transform.rotation;
                    float precision = 1.0f;
                    // Runs 20 steps. Each step moves the helper forward by the ship's Speed, then
                    // turns it by at most RotationSpeed degrees toward the target flattened to
                    // this ship's height. Each segment is tested for mountains, and the first hit
                    // abandons the turn.
                    for (float i = 0; i < precision * 20f; i+= precision) {

                        Vector3 refPos = refTra.position;
                        refTra.Translate(Vector3.forward * precision * shipController.Speed);

                        Vector3 targetPos = new Vector3(newTarget.x, transform.position.y, newTarget.z);
                        Quaternion targetRot = Quaternion.LookRotation(targetPos - refTra.position);
                        refTra.rotation = Quaternion.RotateTowards(refTra.rotation, targetRot, precision * shipController.RotationSpeed);

                        Debug.DrawLine(refPos, refTra.position, Color.green, 5f);
                        if (Physics.Linecast(refPos, refTra.position, MountainsLayer)) {
                            isPathClear = false;
                            break;
                        }
                        refPos = refTra.position;
                    }

                    // The rotation is only requested when both the straight line and the simulated
                    // path are clear; otherwise the course is kept until the next decision.
                    if (isPathClear) {
                        shipController.StartShipRotation(newTarget);
                    }
                }
            }
        }
    }
}
