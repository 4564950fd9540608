/*
 * Runs one cannon group on a ship: it sets damage, range and reload time, rotates shots through
 * the barrels with a cooldown per barrel, and fires over the network. ShootLongRange and
 * ShootShortRange check range and readiness, then send an encrypted RPC to all clients. Each
 * client's ShootLR or ShootSR takes a ball from ParticleEfects, aims it and starts its flight with
 * the computed speed and angle plus the network lag. Readiness checks need the per-barrel list
 * that RestartGuns builds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gun : Photon.MonoBehaviour
{
    /// <summary>
    /// Cooldown state for one barrel: IsReady gates firing, and ReadyTime rises from 0 to 1 over
    /// one reload.
    /// </summary>
    private class GunShootTime
    {
        public bool IsReady;
        public float ReadyTime;

        public GunShootTime(bool isReady, float readyTime)
        {
            IsReady = isReady;
            ReadyTime = readyTime;
        }
    }

    public enum GunType { LongRangeGun, LeftGuns, RightGuns };
    public GunType ThisGun;

    public int Damage;
    public float MaxRange;
    public float RateOfFire;
    public int BulletCount;
    private List<GunShootTime> gunShootTimes;

    public Transform MaxRangeGraphic;
    public float MinRange;
    public Transform PlaceForCamera;
    public Transform GunCameraPivot;
    public float MaxRotY;
    public float MaxPosRotX;
    public float MaxNegRotX;
    public List<Transform> Guns;
    private int gunIndex;
    public GameObject CannonBall;

    [HideInInspector] 
    public Transform buttonShoot;

    private UnityEngine.UI.Image shootIndicator;

    private ShipController shipController;
    private ParticleEfects particleEfects;
    private PhotonView myPhotonView;

    void Start()
    {
        // Only the owner's human-controlled ship loads stats from SecurePlayerPrefs; AI ships and
        // remote copies keep their inspector values.
        shipController = transform.root.GetComponent<ShipController>();
        UI_Battle uiBattle = shipController.Scripts.GetComponent<UI_Battle>();
        particleEfects = shipController.Scripts.GetComponent<ParticleEfects>();
        myPhotonView = transform.root.GetComponent<PhotonView>();

        int bonus = SecurePlayerPrefs.GetInt("Bonus", 100);

        if (photonView.isMine && !shipController.IsAi)
        {
            if (ThisGun == GunType.LongRangeGun)
            {
                // Stored values are clamped to the upgrade range: a saved 26.4 rounds to 26, and
                // bonus 3 then lifts it to 31 under a cap of 35.
                Damage = Mathf.Clamp(Mathf.RoundToInt(SecurePlayerPrefs.GetFloat("LongRangeDamage", 20)), 20, 30);
                MaxRange = Mathf.Clamp(SecurePlayerPrefs.GetFloat("LongRangeRange", 150), 150, 250);
                // Abs turns a negative stored value positive, and the clamp keeps the reload
                // between 5 and 7 seconds.
                RateOfFire = Mathf.Clamp(Mathf.Abs(SecurePlayerPrefs.GetFloat("LongRangeRof", 7)), 5, 7);

                // Only one bonus applies, picked by its stored number; the default of 100 matches
                // none.
                if(bonus == 3)
                    Damage = Mathf.Clamp(Damage + 5, 20, 35);
                else if(bonus == 4)
                    MaxRange = Mathf.Clamp(MaxRange + 50, 150, 300);
                else if(bonus == 5)
                    RateOfFire = Mathf.Clamp(RateOfFire - 1, 4, 7);

                // The range marker is scaled to the full diameter, twice MaxRange.
                MaxRangeGraphic.localScale = new Vector3(MaxRange * 2, 1, MaxRange * 2);
                shootIndicator = uiBattle.LongRangShootIndicator;
            }
            else
            {
                Damage = Mathf.Clamp(Mathf.RoundToInt(SecurePlayerPrefs.GetFloat("ShortRangeDamage", 10)), 10, 20);
                MaxRange = Mathf.Clamp(SecurePlayerPrefs.GetFloat("ShortRangeRange", 50), 50, 100);
                RateOfFire = Mathf.Clamp(Mathf.Abs(SecurePlayerPrefs.GetFloat("ShortRangeRof", 4)), 2, 4);
                GetComponent<BallShortRangePath>().enabled = true;
                if (ThisGun == GunType.LeftGuns)
                {
                    shootIndicator = uiBattle.ShortRangeLeftShootIndicator;
                }
                else if (ThisGun == GunType.RightGuns)
                {
                    shootIndicator = uiBattle.ShortRangeRightShootIndicator;
                }

                if (bonus == 6)
                    Damage = Mathf.Clamp(Damage + 5, 10, 25);
                else if (bonus == 7)
                    MaxRange = Mathf.Clamp(MaxRange + 25, 50, 125);
                else if(bonus == 8)
                    RateOfFire = Mathf.Clamp(RateOfFire - 1, 2, 4);
            }
            RestartGuns();
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (photonView.isMine)
        {
            // Sent only to the joining player, with encryption on, so that client's copy of this
            // gun gets the owner's Damage.
            photonView.RpcSecure("sincGuns", newPlayer, true, Damage);
        }
    }

    [PunRPC]
    void sincGuns(int damage)
    {
        Damage = damage;
    }

    public void RestartGuns()
    {
        gunShootTimes = new List<GunShootTime>();
        for (int i = 0; i < Guns.Count; i++)
            gunShootTimes.Add(new GunShootTime(true, 0));
        shootIndicator.fillAmount = 0;
            BulletCount = 100;
    }

    public void ShootLongRange(Vector3 hitPoint)
    {
        Vector3 from = Guns[gunIndex].FindChild("Cannon Holder/Cannon/SpawnBall").position;
        float distanceToCrosshair = Vector3.Distance(shipController.transform.position, hitPoint);

        // AI shots skip the range and cooldown checks and leave the barrel index unchanged.
        if (shipController.IsAi)
            photonView.RpcSecure("ShootLR", PhotonTargets.All, true, from, hitPoint, Vector3.Distance(from, hitPoint), Damage);
        else if(MaxRange > distanceToCrosshair && isReadyToFire())
        {
            // isReadyToFire starts the cooldown as a side effect, so it is called only after the
            // range test passes.
            photonView.RpcSecure("ShootLR", PhotonTargets.All, true, from, hitPoint, Vector3.Distance(from, hitPoint), Damage);
            gunIndex++;
            if (gunIndex >= Guns.Count)
                gunIndex = 0;
        }
        else if (isReadyToFire()) 
        {
            // Past range, the target is pulled back along the line from ship to crosshair:
            // MaxRange 150 with the crosshair 300 away gives a Lerp factor of 0.5, so 150 units
            // out. The distance sent is capped at MaxRange.
            photonView.RpcSecure("ShootLR", PhotonTargets.All, true, from, Vector3.Lerp(shipController.transform.position, hitPoint, MaxRange / distanceToCrosshair), Mathf.Clamp(Vector3.Distance(from, hitPoint), 0, MaxRange), Damage);
            gunIndex++;
            if (gunIndex >= Guns.Count)
                gunIndex = 0;
        }
    }

    [PunRPC]
    void ShootLR(Vector3 from, Vector3 hitPoint, float distance, int damage ,PhotonMessageInfo info)
    {
        GameObject ball = particleEfects.GetLongRangeBall();

        ball.transform.position = from;
        ball.transform.rotation = Quaternion.identity;
        // Turns the ball only in yaw, toward the target's horizontal direction.
        ball.transform.LookAt(new Vector3(hitPoint.x, from.y, hitPoint.z));

        BallLongRange ballLr = ball.GetComponent<BallLongRange>();
        // With flight time t, horizontal distance d and rise h, tan(angle) = (h + 5t²)/d, using 5
        // as half of a gravity of 10. For d 100, t 2 and h 0 this gives atan(0.2) ≈ 11.3°, and the
        // speed is 100/(2·cos 11.3°) ≈ 51.
        float angle = ShootingAngle(distance, ballLr.FlightTime, hitPoint.y - from.y);
        float speed = ProjectileSpeed(angle, distance, ballLr.FlightTime);
        float lag;

        if (PhotonController.IS_TUTORIAL)
            lag = 0;
        else
            lag = (float)(PhotonNetwork.time - info.timestamp);

        ballLr.ShootersPhotonView = myPhotonView;
        ballLr.StartFlight(speed, angle, lag, damage);
    }

    public void ShootShortRange()
    {
        if (isReadyToFire())
        {
            Transform from = Guns[gunIndex].FindChild("Cannon Holder/Cannon/SpawnBall");
            // Converts Unity's 0–360 pitch to a signed angle with up as positive: 30 (tilted down)
            // becomes -30, and 350 (tilted up 10) becomes 10.
            float xRot = from.eulerAngles.x;
            if (xRot > 0 && xRot < 180)
                xRot = -xRot;
            else
                xRot = (xRot - 360) * -1;

            // This is the speed that carries a ball MaxRange at the gun's largest downward pitch
            // limit: range 50 at 45° gives √(500/1) ≈ 22.4.
            float speed = ShortRangeSpeed(Mathf.Abs(MaxNegRotX), MaxRange);

            photonView.RpcSecure("ShootSR", PhotonTargets.All, true, from.position, Quaternion.Euler(0, from.eulerAngles.y, 0), xRot, speed, Damage);

            gunIndex++;
            if (gunIndex >= Guns.Count)
                gunIndex = 0;
        }
    }

    [PunRPC]
    public void ShootSR(Vector3 from, Quaternion fromRot, float angle, float speed, int damage, PhotonMessageInfo info)
    {
        GameObject ball = particleEfects.GetShortRangeBall();
        ball.transform.position = from;
        ball.transform.rotation = fromRot;

        BallShortRange ballSr = ball.GetComponent<BallShortRange>();
        float lag;
        if (PhotonController.IS_TUTORIAL)
            lag = 0;
        else
            lag = (float)(PhotonNetwork.time - info.timestamp);

        ballSr.ShootersPhotonView = myPhotonView;
        ballSr.StartFlight(angle, lag, speed, damage);
    }

    /// <summary>
    /// Checks and claims the current barrel: a ready barrel with bullets left is marked not ready
    /// and its cooldown and indicator coroutines start, so a true result must be followed by a
    /// shot.
    /// </summary>
    public bool isReadyToFire()
    {
        bool isShooting = false;
        if (gunShootTimes[gunIndex].IsReady && BulletCount > 0)
        {
            gunShootTimes[gunIndex].IsReady = false;
            if (gameObject.activeSelf)
            {
                StartCoroutine(setRateOfFire(gunIndex));
                StartCoroutine(animateShootIndicator(gunIndex));
            }
            isShooting = true;
        }
        return isShooting;
    }

    private IEnumerator setRateOfFire(int gun)
    {
        gunShootTimes[gun].ReadyTime = 0;
        // ReadyTime reaches 1 after RateOfFire seconds, e.g. 4 seconds for a RateOfFire of 4.
        while (gunShootTimes[gun].ReadyTime < 1)
        {
            yield return null;
            gunShootTimes[gun].ReadyTime += Time.deltaTime / RateOfFire;
        }
        // With no bullets left, the barrel stays not ready.
        if(BulletCount > 0)
            gunShootTimes[gun].IsReady = true;
    }

    private IEnumerator animateShootIndicator(int gun)
    {
        // With several barrels, the indicator shows the reload of the barrel that fires next.
        // gunIndex has not been advanced yet when this runs, so gunIndex + 1 is that barrel; if it
        // is already ready, the indicator is left unchanged.
        if (gunShootTimes.Count > 1)
        {
            int nextGun = gunIndex + 1;
            if (nextGun >= Guns.Count)
                nextGun = 0;
            if (!gunShootTimes[nextGun].IsReady)
            {
                while (gunShootTimes[nextGun].ReadyTime < 1)
                {
                    shootIndicator.fillAmount = 1 - gunShootTimes[nextGun].ReadyTime;
                    yield return null;
                }
                shootIndicator.fillAmount = 0;
            }
        }
        else
        {
            while (gunShootTimes[gun].ReadyTime < 1)
            {
                shootIndicator.fillAmount = 1 - gunShootTimes[gun].ReadyTime;
                yield return null;
            }
            shootIndicator.fillAmount = 0;
        }
    }

    private void updateBuletCount(string count)
    {
    }

    public float ShootingAngle(float distance, float time, float displacement)
    {
        float angle = (displacement + 5f * time * time) / distance;
        angle = Mathf.Atan(angle);
        angle *= Mathf.Rad2Deg;
        return angle;
    }

    public float ProjectileSpeed(float angle, float distance, float time)
    {
        // Horizontal speed times flight time must equal the distance, so speed is distance /
        // (t·cos angle).
        return distance / (time * Mathf.Cos(angle * Mathf.Deg2Rad));
    }

    public float ShortRangeSpeed(float angle, float distance)
    {
        // This is range = v²·sin(2θ)/g with g = 10, solved for v.
        return Mathf.Sqrt((distance * 10) / Mathf.Sin(2f * angle * Mathf.Deg2Rad));
    }
}
