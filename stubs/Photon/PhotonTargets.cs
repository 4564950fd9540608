// Stand-in for Photon PUN 1.x's PhotonTargets: who an RPC goes to; the server runs in-process (PhotonServer).
public enum PhotonTargets
{
    All,
    AllViaServer
}
