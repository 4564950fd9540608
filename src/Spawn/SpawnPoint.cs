/*
 * Marks a spawn point as taken when a collider named Colliders enters its trigger, and as free
 * again whenever the component is disabled.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public bool isEmty = true;

    private void OnDisable()
    {
        isEmty = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name == "Colliders")
            isEmty = false;
    }
}
