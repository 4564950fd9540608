// Stand-in for Photon PUN 1.x's RoomOptions: what CreateRoom asks of a room; the server runs in-process (PhotonServer).
public class RoomOptions
{
    /// <summary>
    /// PUN's RoomOptions also has isOpen and custom room properties, which are absent here.
    /// </summary>
    public int maxPlayers;
    public bool isVisible = true;
}
