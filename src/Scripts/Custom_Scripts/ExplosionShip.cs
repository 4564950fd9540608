/*
 * Blows a ship apart: every rigidbody under Ship gets an explosion force from a point
 * BelowDistance below this object, and half a second later each part gets ExplosionShipParts with
 * the splash prefab so it reacts to water.
 */
using UnityEngine;

public class ExplosionShip : MonoBehaviour
{
    public GameObject Ship;
    public float ExForce;
    public float Radius;
    public float BelowDistance;
    public GameObject WaterSplash;

    void Start()
    {
        GameObject dummy = new GameObject();
        dummy.transform.position = transform.position - new Vector3(0, BelowDistance, 0);
        dummy.transform.parent = transform;
        Rigidbody[] rigs = Ship.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rigs.Length; i++)
        {
            rigs[i].AddExplosionForce(ExForce, transform.position - new Vector3(0, BelowDistance, 0), Radius); 
        }
        Invoke("atachScript", 0.5f);
        // This effect object removes itself after ten seconds.
        Destroy(gameObject, 10f);
    }

    private void atachScript()
    {
        Rigidbody[] rigs = Ship.GetComponentsInChildren<Rigidbody>();
        for (int i = 0; i < rigs.Length; i++)
        {
            rigs[i].gameObject.AddComponent<ExplosionShipParts>();
            rigs[i].GetComponent<ExplosionShipParts>().WaterSplash = WaterSplash;
        }
    }
}
