// Stand-in for Photon PUN 1.x's PhotonMessageInfo: the send time of an RPC; the server runs in-process (PhotonServer).
public struct PhotonMessageInfo
{
    /// <summary>
    /// Only the timestamp is held; PUN's PhotonMessageInfo also gives the sender and photonView.
    /// </summary>
    public readonly double timestamp;

    public PhotonMessageInfo(double timestamp)
    {
        this.timestamp = timestamp;
    }
}
