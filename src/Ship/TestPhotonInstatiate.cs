/*
 * Logs its PhotonView ID in Awake, in Start and when the photonSinc RPC arrives. The owner
 * deactivates its own copy in Start, and CallPhotonSinc sends photonSinc only to the given player.
 */
using UnityEngine;
using System.Collections;

public class TestPhotonInstatiate : Photon.MonoBehaviour
{
    private void Awake()
    {
        print("awake" + photonView.viewID);
    }

    private void Start()
    {
        print("start" + photonView.viewID);

        if (photonView.isMine)
        {
            gameObject.SetActive(false);
        }
    }

    public void CallPhotonSinc(PhotonPlayer newPlayer)
    {
        photonView.RPC("photonSinc", newPlayer);
    }


    [PunRPC]
    private void photonSinc()
    {
        print("photonSinc" + photonView.viewID);
    }

    IEnumerator cor()
    {
        print("cor" + photonView.viewID);
        yield return null;
    }
}
