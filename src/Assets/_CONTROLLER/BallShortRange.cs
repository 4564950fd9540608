/*
 * Moves a pooled short-range cannonball. A per-frame coroutine carries the CannonBall child along
 * a ballistic arc in its parent's local y-z plane and line-casts each step. Water, ships and
 * anything else each get their own hit effect, and ship hits are damaged and rewarded only by the
 * shooter's own client. It works like the long-range ball except for the order of StartFlight's
 * arguments and the reward, which is half the target's DamageReward rounded to an integer.
 * autoDestruckt hides the ball and three seconds later returns it to Pool.
 */
using UnityEngine;
using System.Collections;

public class BallShortRange : MonoBehaviour {

    /// <summary>
    /// Layers picked here are excluded from hit tests, because Start inverts the mask.
    /// </summary>
    public LayerMask IgnoreRaycast;
    
    [HideInInspector]
    public PhotonView ShootersPhotonView;

    public Transform CannonBall;
    public GameObject FireBall;
    public AudioSource CloseSound;
    public AudioSource FarSound;
    public AudioClip[] CloseSounds;
    public AudioClip[] FarSounds;
    ParticleEfects particleEfects;
    // Use this for initialization
    void Start() {
        // Start runs once per object, so this inversion is not undone when the ball is reused from
        // the pool.
        IgnoreRaycast = ~IgnoreRaycast;
        particleEfects = GameObject.FindGameObjectWithTag("_Scripts").GetComponent<ParticleEfects>();
        // Hides the ball 30 seconds after the object first starts, whatever state its flight is
        // in.
        Invoke("autoDestruckt", 30f);
    }

    public void StartFlight(float angle, float delay, float speed, int damage) {
        StartCoroutine(flight(angle, delay, speed, damage));
        CloseSound.clip = CloseSounds[Random.Range(0, CloseSounds.Length)];
        FarSound.clip = FarSounds[Random.Range(0, FarSounds.Length)];
        CloseSound.Play();
        FarSound.Play();
    }

    /// <summary>
    /// Arc: z = speed·t·cos(angle) and y = speed·t·sin(angle) − 5·t², with t starting at delay;
    /// speed 30 at 10° gives z ≈ 29.5 and y ≈ 0.2 at t = 1. The flight ends when t reaches 40.
    /// </summary>
    IEnumerator flight(float angle, float delay, float speed, int damage) {
        float z = 0;
        float y = 0;
        float gravity = 10;
        Vector3 oldPos = new Vector3(0, 0, 0);
        float timer = delay;

        while (true) {

            if (timer >= 40) {
                break;
            }

            timer += Time.deltaTime;
            z = speed * timer * Mathf.Cos(angle * Mathf.Deg2Rad);
            y = speed * timer * Mathf.Sin(angle * Mathf.Deg2Rad) - gravity * timer * timer * 0.5f;

            Vector3 newPos = new Vector3(0, y, z);
            // Setting the old and then the new local position reads both as world points, so the
            // tested step follows the parent's current orientation.
            CannonBall.localPosition = oldPos;
            Vector3 refOld = CannonBall.position;

            CannonBall.localPosition = newPos;
            Vector3 refNew = CannonBall.position;
            Debug.DrawLine(refOld, refNew, Color.yellow, 2f);
            RaycastHit hit;

            // Hits on the shooter's own ship are skipped and the ball flies on.
            if (Physics.Linecast(refOld, refNew, out hit, IgnoreRaycast) && hit.transform.root.GetComponent<PhotonView>() != ShootersPhotonView) {
                if (hit.collider.tag == "Water") {
                    Instantiate(ParticleEfects.WATERSPLASH, hit.point + Vector3.up*0.1f, Quaternion.identity);

                } else if (hit.collider.tag == "Ship") {
                    // Only the client that owns the shooter sends the damage RPC and adds points;
                    // explosions and fire appear on every client.
                    if (ShootersPhotonView && ShootersPhotonView.isMine) {
                        hit.transform.root.GetComponent<PhotonView>().RPC("ApplyDamage", PhotonTargets.All, damage, ShootersPhotonView.viewID);

                        // Half reward: a DamageReward of 10 gives 5 points.
                        int reward = Mathf.RoundToInt(hit.transform.root.GetComponent<ShipController>().DamageReward * .5f);
                        ShootersPhotonView.GetComponent<ShipGameStats>().AddPoints(reward);
                        if (!ShootersPhotonView.GetComponent<ShipController>().IsAi) {
                            GameObject gold = particleEfects.GetGoldToGet();
                            gold.GetComponent<EarnedGold>().StartAnimation(Camera.main.WorldToScreenPoint(hit.point), reward);
                        }
                    }
                    Instantiate(ParticleEfects.EXPLOSION, hit.point, Quaternion.identity);
                    Transform fire = Instantiate(ParticleEfects.FIRE, hit.point, Quaternion.identity) as Transform;
                    Transform fireParent = hit.transform.root.FindChild("Flames");
                    fire.parent = fireParent;
                    // Keeps no more than five fire effects on a ship by destroying the oldest when
                    // a sixth arrives.
                    if (fireParent.childCount > 5) {
                        Destroy(fireParent.GetChild(0).gameObject);
                    }

                } else {
                    Instantiate(ParticleEfects.EXPLOSION, hit.point, Quaternion.identity);

                }
                autoDestruckt();
                break;
            }

            oldPos = newPos;
            yield return null;
        }
    }

    void autoDestruckt() {

        CannonBall.GetComponent<Renderer>().enabled = false;
        FireBall.SetActive(false);
        transform.FindChild("CannonBall/Smoke Trail").GetComponent<ParticleEmitter>().emit = false;
        Invoke("reset", 3f);
    }

    void reset() {

        FireBall.SetActive(true);
        CannonBall.GetComponent<Renderer>().enabled = true;
        transform.FindChild("CannonBall/Smoke Trail").GetComponent<ParticleEmitter>().emit = true;
        // Returns the ball under Pool and deactivates it for reuse.
        transform.parent = GameObject.Find("Pool").transform;
        gameObject.SetActive(false);
    }
}
