/*
 * Plays its animation each time it is enabled and deactivates itself one second later.
 */
using UnityEngine;

public class DirectionPointer : MonoBehaviour
{
    private void OnEnable() 
    {
        GetComponent<Animation>().Play();
        Invoke("disableGo", 1);
    }

    private void disableGo() 
    {
        gameObject.SetActive(false);
    }
}
