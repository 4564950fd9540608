// Stand-in for Photon PUN 1.x's PhotonPlayer: a player of the room by actor ID; the server runs in-process (PhotonServer).
public class PhotonPlayer
{
    public readonly bool isLocal;

    internal PhotonPlayer(bool isLocal, int id)
    {
        this.isLocal = isLocal;
        ID = id;
    }

    public int ID { get; internal set; }

    public bool isMasterClient
    {
        get
        {
            PhotonRoom room = isLocal ? PhotonNetwork.Room : PhotonServer.room;
            return room != null && room.master == this;
        }
    }
}
