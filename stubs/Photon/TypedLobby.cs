// Stand-in for Photon PUN 1.x's TypedLobby: only passed as null to CreateRoom; the server runs in-process (PhotonServer).
public class TypedLobby
{
}
