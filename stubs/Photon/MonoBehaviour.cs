// Stand-in for Photon PUN 1.x's Photon.MonoBehaviour: a MonoBehaviour with its photonView; the server runs in-process (PhotonServer).
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            // Looked up on every access here; PUN caches the PhotonView after the first lookup.
            get { return GetComponent<PhotonView>(); }
        }
    }
}
