// Stand-in for Photon PUN 1.x's PhotonMessageInfo: sender and send time of an RPC; the server runs in-process (PhotonServer).
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}
