using UnityEngine;
using System.Collections;

public class TestPhotonInstatiate : Photon.MonoBehaviour
{
    private void Awake()
    {
        MonoBehaviour.print("awake" + photonView.viewID);
    }

    private void Start()
    {
        MonoBehaviour.print("start" + photonView.viewID);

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
        MonoBehaviour.print("photonSinc" + photonView.viewID);
    }

    IEnumerator cor()
    {
        MonoBehaviour.print("cor" + photonView.viewID);
        yield return null;
    }
}
