/*
 * Runs a networked ship through Photon. Each client moves its own copy locally with the RotateShip
 * coroutine toward shipDirection, and the owner broadcasts course changes (startShipRotation) and
 * full state (spawnMyShip) as RPCs carrying position, rotation and direction. Receivers reset the
 * transform to the sent pose and replay the elapsed network lag in 0.02-second steps, so copies
 * stay close without per-frame sync. Damage and destruction also travel as RPCs and feed
 * ShipGameStats, and each ship is listed in PhotonController.ALL_SHIPS from Awake until OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class ShipController : Photon.MonoBehaviour
{
    public bool IsAi;
    public GameObject ShipExplosion;

    public float Speed;
    public float RotationSpeed;
    public int Health;
    public int CurentHealth;
    [HideInInspector] public Image HealthBar;
    public int DamageReward;

    [HideInInspector] public Transform Scripts;
    public Transform DirectionFlag;
    public Transform DirectionForward;
    private Vector3 shipDirection;

    public Transform Flames;
    private float delay;

    private void OnDestroy()
    {
        // Keeps the shared list free of destroyed ships, since the scoreboard and the kill lookup
        // iterate it.
        if (PhotonController.ALL_SHIPS.Contains(gameObject))
            PhotonController.ALL_SHIPS.Remove(gameObject);
    }

    private void Awake()
    {
        Scripts = GameObject.FindGameObjectWithTag("_Scripts").transform;

        // The Contains check prevents a duplicate entry in the shared list.
        if (!PhotonController.ALL_SHIPS.Contains(gameObject))
            PhotonController.ALL_SHIPS.Add(gameObject);

        // For the owner only, the flag is detached so it stays fixed in the world instead of
        // following the ship.
        if (photonView.isMine)
        {
            shipDirection = DirectionForward.position;
            DirectionFlag.parent = null;
            DirectionFlag.position = shipDirection;
        }
    }

    private void Start()
    {
        // Player-owned ships load upgraded stats, while AI and remote ships keep their inspector
        // values and use the GuiFollow health bar. For example, the default SpeedUpgrade of 20
        // gives Speed 20/3.6 ≈ 5.56.
        if (!IsAi && photonView.isMine)
        {
            Speed = SecurePlayerPrefs.GetFloat("SpeedUpgrade", 20.0f)/3.6f;
            RotationSpeed = SecurePlayerPrefs.GetFloat("RotationSpeedUpgrade", 5.0f);
            Health = (int)SecurePlayerPrefs.GetFloat("HealthUpgrade", 100.0f);

            HealthBar = GameObject.Find("Health").GetComponent<Image>();

            // A bonus of 0, 1 or 2 raises speed, turn rate or health respectively; the default of
            // 10 matches none of these and adds nothing.
            int bonus = SecurePlayerPrefs.GetInt("Bonus", 10);
            if (bonus == 0)
                Speed += 1.38f;
            else if (bonus == 1)
                RotationSpeed += 2.5f;
            else if (bonus == 2)
                Health += 100;
        }
        else
            HealthBar = GetComponent<GuiFollow>().HealthBar;

        // Retagging every child collider as Ship lets OnTriggerEnter on other ships recognise a
        // hit on any part of this ship.
        foreach (Collider col in gameObject.GetComponentsInChildren<Collider>())
            col.tag = "Ship";
    }

    public void MapEnd()
    {
        // Stops RotateShip and any pending setNewDirection so the ship freezes at map end.
        StopAllCoroutines();
        if (IsAi)
            GetComponent<AI>().MapEnd();

        if (photonView.isMine && !IsAi)
            GetComponent<ShipGameStats>().GetKillsGoldBonus();
    }

    /// <summary>
    /// Resets pose, heading and health, then SendMyShipStats pushes the new state to all clients so
    /// their copies reappear at the spawn point too.
    /// </summary>
    public void RespawnShip(Transform spawnPos)
    {
        transform.position = spawnPos.position;
        transform.rotation = spawnPos.rotation;
        shipDirection = DirectionForward.position;

        gameObject.SetActive(true);
        CurentHealth = Health;

        if (!IsAi)
        {
            GetComponent<HUDController>().LongRangBtn();
            if (photonView.isMine)
            {
                foreach (Gun gun in transform.GetComponentsInChildren<Gun>())
                    gun.RestartGuns();
            }
        }
        else
            GetComponent<AI>().StartAi();

        SendMyShipStats();

    }

    public void StartShipRotation(Vector3 newDirection)
    {
        // Sent only while connected; the RPC carries the current pose and the old heading so
        // receivers can replay the turn already in progress.
        if (PhotonNetwork.connected && PhotonController.IS_CONNECTION_OK)
        {
            photonView.RpcSecure("startShipRotation", PhotonTargets.All, true, transform.position,
                                                                                             transform.rotation,
                                                                                             shipDirection,
                                                                                             newDirection);
            if (DirectionFlag != null)
            {
                if (!IsAi) DirectionFlag.gameObject.SetActive(true);
                DirectionFlag.position = newDirection;
            }
        }
    }

    [PunRPC]
    private void startShipRotation(Vector3 pos, Quaternion rot, Vector3 oldDirection, Vector3 newDirection, PhotonMessageInfo info)
    {
        // Inactive ships ignore course changes.
        if (!gameObject.activeSelf) return;

        transform.position = pos;    
        transform.rotation = rot;

        // lag is the number of seconds since the message was sent, and the tutorial skips the
        // replay. For example, 0.1 s of lag gives about five 0.02 s steps, each moving 0.02*Speed
        // and turning up to 0.02*RotationSpeed degrees toward the old heading.
        float lag = PhotonController.IS_TUTORIAL? 0 : (float)(PhotonNetwork.time - info.timestamp);

        float precision = 0.02f;

        for (float i = 0f; i < lag; i += precision)
        {
            transform.Translate(Vector3.forward * precision * Speed);

            Vector3 targetPos = new Vector3(oldDirection.x, transform.position.y, oldDirection.z);
            Quaternion targetRot = Quaternion.LookRotation(targetPos - transform.position);
            if (transform.rotation != targetRot)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, precision * RotationSpeed);
        }

        // The new heading takes effect one second after the sender's timestamp, so all clients
        // switch at roughly the same moment whatever their lag; the sender also receives this RPC
        // and waits too.
        delay = (float)(info.timestamp + 1.0d - PhotonNetwork.time);
        StartCoroutine(setNewDirection(newDirection));
    }



    /// <summary>
    /// Waits the delay computed by startShipRotation, then switches the heading that RotateShip
    /// follows.
    /// </summary>
    private IEnumerator setNewDirection(Vector3 newDirection)
    {
        yield return new WaitForSeconds(delay);

        shipDirection = newDirection;
    }

    /// <summary>
    /// Frame-by-frame movement; once the heading is reached, the goal resets to DirectionForward's
    /// position so the ship carries on from there.
    /// </summary>
    private IEnumerator RotateShip()
    {
        while (true)
        {
            Vector3 targetPos = new Vector3(shipDirection.x, transform.position.y, shipDirection.z);
            Quaternion targetRot = Quaternion.LookRotation(targetPos - transform.position);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * RotationSpeed);
            transform.Translate(Vector3.forward * Time.deltaTime * Speed);

            if (transform.rotation == targetRot)
                shipDirection = DirectionForward.position;
            yield return null;
        }
    }

    [PunRPC]
    private void ApplyDamage(int damage, int playerId)
    {
        // This runs on every client, so each copy tracks the same health.
        CurentHealth -= damage;

        HealthBar.fillAmount = (float) CurentHealth/Health;


        // Fires only on the hit that crosses zero. Health 30 and damage 50 leave -20, and -20+50 >
        // 0, so the ship whose view ID equals playerId gets a kill. A further hit of 10 leaves
        // -30, and -30+10 ≤ 0, so there is no second kill or destroy.
        if (CurentHealth <= 0 && CurentHealth + damage > 0)
        {
            foreach (GameObject ship in PhotonController.ALL_SHIPS)
            {
                if (ship.GetComponent<PhotonView>().viewID == playerId)
                {
                    ship.GetComponent<ShipGameStats>().AddKills();
                    break;
                }
            }

            DestroyShip();
        }
    }

    [PunRPC]
    private void DestroyShip()
    {
        // Deaths are counted on each client that runs this, but only the owner schedules the
        // respawn, passing 5 for AI ships and 10 for players to PhotonController.
        GetComponent<ShipGameStats>().AddDeaths();

        if (photonView.isMine)
        {
            if (IsAi)
                Scripts.GetComponent<PhotonController>().RespawnAiShip(5, gameObject);
            else
            {
                GetComponent<HUDController>().DeathCamera();
                Scripts.GetComponent<PhotonController>().StartSpawnShip(10);
            }
        }

        if (ShipExplosion != null)
            Instantiate(ShipExplosion, transform.position, transform.rotation);

        // Deactivating rather than destroying keeps the object and its PhotonView, so RespawnShip
        // and spawnMyShip can reactivate it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Broadcasts the full ship state to everyone; the overload below sends it to a single player.
    /// </summary>
    private void SendMyShipStats()
    {
        photonView.RpcSecure("spawnMyShip", PhotonTargets.All, true, Speed, RotationSpeed,
                                                                                        Health,
                                                                                        CurentHealth,
                                                                                        transform.position,
                                                                                        transform.rotation,
                                                                                        shipDirection);
    }

    public void SendMyShipStats(PhotonPlayer player)
    {
        photonView.RpcSecure("spawnMyShip", player, true, Speed, RotationSpeed,
                                                                          Health,
                                                                          CurentHealth,
                                                                          transform.position,
                                                                          transform.rotation,
                                                                          shipDirection);
    }

    [PunRPC]
    private void spawnMyShip(float speed, float rotSpeed, int health, int curentHealth, Vector3 pos, Quaternion rot, Vector3 directionFlag, PhotonMessageInfo info)
    {
        // Reactivates the copy, since DestroyShip may have hidden it.
        gameObject.SetActive(true);

        Health = health;
        CurentHealth = curentHealth;
        if (HealthBar != null)
            HealthBar.fillAmount = (float)CurentHealth / Health;
        // Removes any effects left under Flames.
        foreach (Transform flame in Flames)
            Destroy(flame.gameObject);

        Speed = speed;
        RotationSpeed = rotSpeed;

        transform.position = pos;
        transform.rotation = rot;

        // Same lag replay as startShipRotation, but toward the heading that was sent.
        float lag = PhotonController.IS_TUTORIAL ? 0 : (float)(PhotonNetwork.time - info.timestamp);

        float precision = 0.02f;

        for (float i = 0f; i < lag; i += precision)
        {
            transform.Translate(Vector3.forward * precision * Speed);

            Vector3 targetPos = new Vector3(directionFlag.x, transform.position.y, directionFlag.z);
            Quaternion targetRot = Quaternion.LookRotation(targetPos - transform.position);
            if (transform.rotation != targetRot)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, precision * RotationSpeed);
        }

        shipDirection = directionFlag;
        // Started by name, because StopCoroutine by name only stops coroutines started that way;
        // this keeps a single RotateShip running.
        StopCoroutine("RotateShip");
        StartCoroutine("RotateShip");
    }

    private void OnTriggerEnter(Collider other)
    {
        // Owner-only, so a mountain crash is broadcast once.
        if (other.tag == "Mountain")
        {
            if (photonView.isMine)
                photonView.RpcSecure("DestroyShip", PhotonTargets.All, true);
        }
        else if (other.tag == "Ship")
        {
            PhotonView victimView = other.transform.root.GetComponent<PhotonView>();

            // Only the owner with the lower view ID handles a ship-to-ship collision, so the pair
            // exchanges damage once. Each ship takes the other's current health as damage: a ship
            // at 40 ramming one at 70 leaves them at -30 and 30.
            if (photonView.isMine && photonView.viewID < victimView.viewID)
            {
                int victimHealth = victimView.GetComponent<ShipController>().CurentHealth;
                victimView.RPC("ApplyDamage", PhotonTargets.All, CurentHealth, photonView.viewID);
                photonView.RpcSecure("ApplyDamage", PhotonTargets.All, true, victimHealth, victimView.viewID);
            }
        }

    }

    /// <summary>
    /// Starts a tutorial AI ship moving toward the given point without any RPC.
    /// </summary>
    public void StartTutorialAiShip(Vector3 direction)
    {
        shipDirection = direction;
        StopCoroutine("RotateShip");
        StartCoroutine("RotateShip");
    }
}
