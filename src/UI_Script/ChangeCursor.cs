/*
 * Moves a finger image to the mouse position each frame and shows it only while the left button is
 * held.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeCursor : MonoBehaviour
{
    public RectTransform Finger;
    void Start()
    {
    }

    void Update()
    {
        Finger.anchoredPosition = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
            Finger.GetComponent<Image>().enabled = true;
        if (Input.GetMouseButtonUp(0))
            Finger.GetComponent<Image>().enabled = false;
    }
}
