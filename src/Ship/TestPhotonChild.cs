/*
 * Prints this child's name together with its parent's PhotonView ID, once in Awake and once in
 * Start.
 */
using UnityEngine;

public class TestPhotonChild : MonoBehaviour
{
    private void Awake()
    {
        print("child Awake  " + gameObject.name + " " + transform.parent.GetComponent<PhotonView>().viewID);
    }

    private void Start()
    {
        print("child Start" + gameObject.name + " " + transform.parent.GetComponent<PhotonView>().viewID);

    }

}
