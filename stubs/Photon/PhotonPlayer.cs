// Stand-in for Photon PUN 1.x's PhotonPlayer: a player of the room by actor ID; the server runs in-process (PhotonServer).
public class PhotonPlayer
{
    /// <summary>
    /// Only the actor ID is held; PUN's player also has a name and custom properties.
    /// </summary>
    public int ID { get; internal set; }
}
