/*
 * Splits behaviour by ownership at start. The owning client enables its HUD, camera and rope-sound
 * components, while copies owned by others hide their MaxRange and DirectionFlag children and
 * enable GuiFollow instead.
 */
using UnityEngine;

public class ShipNetworkSpliter : Photon.MonoBehaviour
{
    private void Start()
    {
        if (photonView.isMine)
        {
            GetComponent<HUDController>().enabled = true;
            GetComponent<MyCamera>().enabled = true;
            GetComponent<SoundShipRopes>().enabled = true;
        }
        else
        {
            transform.FindChild("MaxRange").gameObject.SetActive(false);
            transform.FindChild("DirectionFlag").gameObject.SetActive(false);
            GetComponent<GuiFollow>().enabled = true;
        }
    }
}
