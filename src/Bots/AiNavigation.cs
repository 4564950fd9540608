/*
 * Steers a NavMeshAgent toward the nearest opponent. A coroutine started in Start repeats every
 * choseDirectionSpeed seconds and asks findEnemyShip for the closest active object tagged
 * TargetPoint that lies outside this ship's own hierarchy. It sets that object as the agent's
 * destination, and keeps the old destination when none is found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AiNavigation : MonoBehaviour
{
    public float choseDirectionSpeed;

    private NavMeshAgent agent;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();

        StartCoroutine(choseDirection());
    }

    private IEnumerator choseDirection()
    {
        while (true)
        {
            Transform enemyShip = findEnemyShip();
            if (enemyShip != null)
                agent.SetDestination(enemyShip.position);
            yield return new WaitForSeconds(choseDirectionSpeed);
        }
    }

    private Transform findEnemyShip()
    {
        List<GameObject> enemyShips = new List<GameObject>();

        foreach (GameObject point in GameObject.FindGameObjectsWithTag("TargetPoint"))
        {
            // Skipping points whose root is this transform keeps the ship from targeting its own
            // markers.
            if (point.transform.root != transform && point.activeSelf)
                enemyShips.Add(point);
        }

        Transform enemyShip = null;

        if (enemyShips.Count == 0) return enemyShip;

        // Only candidates closer than 10000 units can win, so if every point is farther away the
        // method returns null.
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
}
