/*
 * Tests a Photon connection. It connects on start and on unpause, disconnects on pause or quit,
 * and joins a random room or creates one for up to ten players. On joining it spawns the
 * photonTest prefab, then asks that object to send a sync RPC to each newly connected player.
 */
using UnityEngine;

public class TestPhoton : MonoBehaviour
{
    public GameObject MyShip;


    void Start()
    {
        StartPhotonGame();
    }

    private void OnApplicationQuit()
    {
        PhotonNetwork.Disconnect();
    }


    private void OnApplicationPause(bool pause)
    {
        if (pause)
            PhotonNetwork.Disconnect();
        else
            StartPhotonGame();
    }


    public void StartPhotonGame()
    {
        PhotonNetwork.ConnectUsingSettings("ShipWar1.5");  
    }

    private void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    private void OnPhotonRandomJoinFailed()
    {
        RoomOptions roomOptions = new RoomOptions() { maxPlayers = 10 };

        PhotonNetwork.CreateRoom("myRoom", roomOptions, null);
    }


    private void OnJoinedRoom()
    {
        MyShip = PhotonNetwork.Instantiate("photonTest", Vector3.zero, Quaternion.identity, 0);
    }

    private void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        // MyShip is set only in OnJoinedRoom.
        MyShip.GetComponent<TestPhotonInstatiate>().CallPhotonSinc(newPlayer);
    }
}
