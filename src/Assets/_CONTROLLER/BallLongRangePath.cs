/*
 * Shows the long-range trajectories the player would fire. Each frame, getHitPoint raycasts from
 * the camera through its Croshair child onto WaterLayer. It turns each path toward the hit and
 * solves for the launch angle and speed that land there in FlightTime seconds. drawPath bends each
 * path mesh along the resulting arc. The two coroutines share each ShootPath's Speed and Angle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BallLongRangePath : MonoBehaviour {

    public LayerMask WaterLayer;
    public float FlightTime; // in secunde. Sa iasa la distance = rateOfFire
    /// <summary>
    /// Time in seconds between one vertex pair and the next along a drawn path.
    /// </summary>
    public float TimerPlus;

    public List<ShootPath> SpList;
    [Serializable]
    public class ShootPath {
        public Transform ShootPathTra;
        [HideInInspector]
        public Mesh Mesh;
        [HideInInspector]
        public Vector3[] Vertices;
        [HideInInspector]
        public float Speed;
        [HideInInspector]
        public float Angle;
    }

    void Start () {

        StartCoroutine(getHitPoint());
        StartCoroutine(drawPath());
    }
    
    IEnumerator getHitPoint() {
        Camera myCam = Camera.main;
        Transform croshair = myCam.transform.FindChild("Croshair");

        while(true) {

            RaycastHit hit;
            if(Physics.Raycast(myCam.ScreenPointToRay(myCam.WorldToScreenPoint(croshair.position)), out hit, 1000f, WaterLayer)) {
                
                foreach (ShootPath sp in SpList) {
                    sp.ShootPathTra.LookAt(new Vector3(hit.point.x, sp.ShootPathTra.position.y, hit.point.z));
                    float distance = Vector3.Distance(sp.ShootPathTra.position, hit.point);
                    sp.Angle = ShootingAngle(distance, FlightTime, hit.point.y - sp.ShootPathTra.position.y);
                    sp.Speed = ProjectileSpeed(sp.Angle, distance, FlightTime);
                }
            }
            yield return null;
        }
    }

    IEnumerator drawPath() {
        // Caches each mesh and a copy of its vertices once, so the loop below only rewrites y and
        // z.
        foreach (ShootPath sp in SpList) {
            Mesh mesh = sp.ShootPathTra.GetComponent<MeshFilter>().mesh;
            Vector3[] vertices = mesh.vertices;
            sp.Mesh = mesh;
            sp.Vertices = vertices;
        }
        while (true) {

            float z = 0;
            float y = 0;
            float gravity = 10f;
            int index = 0;
            float timer = 0;
            foreach (ShootPath sp in SpList) {
                index = 0;
                timer = 0;

                // Vertices go in pairs that share y and z but keep their own x, forming a ribbon;
                // pair n sits at time n·TimerPlus.
                while (index < sp.Vertices.Length) {

                    z = sp.Speed * timer * Mathf.Cos(sp.Angle * Mathf.Deg2Rad);
                    y = sp.Speed * timer * Mathf.Sin(sp.Angle * Mathf.Deg2Rad) - gravity * timer * timer * 0.5f;
                    sp.Vertices[index] = new Vector3(sp.Vertices[index].x, y, z);
                    sp.Vertices[index + 1] = new Vector3(sp.Vertices[index + 1].x, y, z);

                    index = index + 2;
                    timer = timer + TimerPlus;
                }
                sp.Mesh.vertices = sp.Vertices;
                sp.Mesh.RecalculateBounds();
            }
            yield return null;
        }

    }

    /// <summary>
    /// With gravity 10, covering distance d and height change h in time t needs tan θ = (h +
    /// 5t²)/d. For d = 100, h = 0 and t = 4, that is atan(0.8) ≈ 38.7°.
    /// </summary>
    float ShootingAngle(float distance, float time, float displacement) {

        float theta = (displacement + 5 * time * time) / distance;
        theta = Mathf.Atan(theta);
        theta *= Mathf.Rad2Deg;

        return theta;
    }

    /// <summary>
    /// Horizontal speed must be d/t, so launch speed is d/(t·cos θ); in the example above that is
    /// 25/0.78 ≈ 32.
    /// </summary>
    float ProjectileSpeed(float angle, float distance, float time) {
        return (distance / (time * Mathf.Cos(angle * Mathf.Deg2Rad)));
    }
}
