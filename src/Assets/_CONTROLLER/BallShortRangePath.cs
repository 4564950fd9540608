/*
 * Previews short-range broadside shots while aiming. StartDrawPath shows the hit markers and,
 * after a delay, drawPath reshapes every ShootPaths mesh into an arc each frame. The arc uses the
 * speed computed in Start and SR_Gun's current elevation, and a raycast along it puts one marker
 * where it first hits anything. StopDrawPath ends the loop and hides the paths and markers.
 * ShootPaths and hitIndicators are matched by index, so their counts and order must agree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BallShortRangePath : MonoBehaviour {

    public LayerMask ShipLayer;
    public Transform SR_Gun;
    float speed;
    float angle;

    /// <summary>
    /// Working state for one path: its cached mesh, the vertex copy being edited, and whether a hit
    /// was found this frame.
    /// </summary>
    private class shootPath {

        public bool IsHit;
        public Mesh Mesh;
        public Vector3[] Vertices;
    }

    public float TimerPlus;

    public GameObject HitIndicator;
    List<GameObject> hitIndicators;
    public List<GameObject> ShootPaths;
    
    void Start() {
        
        Gun gun = GetComponent<Gun>();
        // Launch speed comes from Gun, using the maximum downward rotation as a positive angle and
        // MaxRange; it is worked out once here.
        speed = gun.ShortRangeSpeed(Mathf.Abs(gun.MaxNegRotX), gun.MaxRange);

        hitIndicators = new List<GameObject>();
        for (int i = 0; i < ShootPaths.Count; i++) {
            // One marker per path, matched to ShootPaths by index.
            hitIndicators.Add(Instantiate(HitIndicator));
        }
    }

    public void StartDrawPath(float delay) {
        foreach (GameObject hitInd in hitIndicators) {
            hitInd.SetActive(true);
        }
        // Started by name so that StopDrawPath can stop it by the same name.
        StartCoroutine("drawPath", delay);
    }

    public void StopDrawPath() {
        StopCoroutine("drawPath");
        foreach (GameObject go in ShootPaths) {
            go.SetActive(false);
        }
        foreach (GameObject hitInd in hitIndicators) {
            hitInd.SetActive(false);
        }
    }

    IEnumerator drawPath(float delay) {

        // Cached state is rebuilt on each start; the paths appear at once, but the first redraw
        // waits for delay.
        List<shootPath> spList = new List<shootPath>();
        foreach (GameObject go in ShootPaths) {
            go.SetActive(true);
            shootPath sp = new shootPath();
            Mesh mesh = go.GetComponent<MeshFilter>().mesh;
            Vector3[] vertices = mesh.vertices;
            sp.Mesh = mesh;
            sp.Vertices = vertices;
            sp.IsHit = false;
            spList.Add(sp);
        }

        yield return new WaitForSeconds(delay);

        while(true) {

            float z = 0;
            float y = 0;
            float gravity = 10f;
            int index = 0;
            float timer = 0;
            
            // Unity reports an upward pitch as 360 minus the elevation, so an euler x of 350
            // becomes a 10° launch angle.
            angle = 360 - SR_Gun.localRotation.eulerAngles.x;

            foreach (GameObject sp in ShootPaths) {
                // Paths keep their yaw, are levelled on x and take this object's roll on z.
                sp.transform.rotation = Quaternion.Euler(new Vector3(0, sp.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
            }
            foreach (shootPath sp in spList) {
                sp.IsHit = false;
            }

            // Steps through vertex pairs in time steps of TimerPlus, and the first path's vertex
            // count bounds the loop for every path.
            while (index < spList[0].Vertices.Length) {
                
                z = speed * timer * Mathf.Cos(angle * Mathf.Deg2Rad);
                y = speed * timer * Mathf.Sin(angle * Mathf.Deg2Rad) - gravity * timer * timer * 0.5f;

                for (int i = 0; i < spList.Count; i++) {
                    // Hits are tested on the previous frame's arc, casting in world space from
                    // this pair's first vertex to the next pair's. The last pair uses its own
                    // point, which gives a zero-length cast.
                    Vector3 startPos = ShootPaths[i].transform.TransformPoint(spList[i].Vertices[index]);
                    Vector3 newPos;
                    if (index + 2 < spList[0].Vertices.Length) {
                        newPos = ShootPaths[i].transform.TransformPoint(spList[i].Vertices[index + 2]);
                    } else {
                        newPos = ShootPaths[i].transform.TransformPoint(spList[i].Vertices[index]);
                    }
                    float distance = Vector3.Distance(startPos, newPos);
                    RaycastHit hit;
                    // Only the first hit along the arc moves the marker; with no hit the marker
                    // stays where it last was.
                    if (!spList[i].IsHit && Physics.Raycast(startPos, newPos - startPos, out hit, distance)) {

                        hitIndicators[i].transform.position = hit.point;
                        spList[i].IsHit = true;
                    }

                    spList[i].Vertices[index] = new Vector3(spList[i].Vertices[index].x, y, z);
                    spList[i].Vertices[index + 1] = new Vector3(spList[i].Vertices[index + 1].x, y, z);

                }

                index = index + 2;
                timer = timer + TimerPlus;
            }
                foreach (shootPath sp in spList) {
                    sp.Mesh.vertices = sp.Vertices;
                    sp.Mesh.RecalculateBounds();
                }
            yield return null;
        }

    }
}
