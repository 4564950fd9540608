// Stand-in for Photon PUN 1.x's PunRPC attribute: marks the methods PhotonView.RPC may call; the server runs in-process (PhotonServer).
using System;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
