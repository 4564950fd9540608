/*
 * Places and sizes an on-screen battle button and forwards its clicks to HUDController under the
 * object's name.
 */
using UnityEngine;
using UnityEngine.UI;
public class BattleButtons : MonoBehaviour {

    [HideInInspector]
    public HUDController hudController;

    string Key;
    void Start() {
        Key = transform.name;
        RectTransform rt = GetComponent<RectTransform>();
        Rect parentRect = transform.root.GetComponent<RectTransform>().rect;
        Vector2 parentWh = new Vector2(parentRect.width, parentRect.height);
        // A saved position is read from keys made of the object's name plus "x" or "y". 9999 means
        // nothing is saved, and only x is checked.
        float deltaX = SecurePlayerPrefs.GetFloat(Key + "x", 9999);
        float deltaY = SecurePlayerPrefs.GetFloat(Key + "y", 9999);
        if (deltaX != 9999) {
            rt.anchoredPosition = new Vector2(deltaX, deltaY);
        } else {
            if (gameObject.name == "ButtonLongRange") {
                // Defaults line the buttons up along the bottom of the root canvas: the long-range
                // button at the left, the others in a right-aligned row one width apart. On a
                // canvas 1000 wide with 100-wide buttons, ShortRangeRightBtn sits at x = 450 and
                // ShortRangeLeftBtn at 250.
                rt.anchoredPosition = new Vector2(-parentWh.x * 0.5f + rt.rect.width * 0.5f, -parentWh.y * 0.5f + rt.rect.height * 0.5f);
            } else if (gameObject.name == "ShortRangeRightBtn") {
                rt.anchoredPosition = new Vector2(parentWh.x * 0.5f - rt.rect.width * 0.5f, -parentWh.y * 0.5f + rt.rect.height * 0.5f);
            } else if (gameObject.name == "LongRangBtn") {
                rt.anchoredPosition = new Vector2(parentWh.x * 0.5f - rt.rect.width * 1.5f, -parentWh.y * 0.5f + rt.rect.height * 0.5f);
            } else if (gameObject.name == "ShortRangeLeftBtn") {
                rt.anchoredPosition = new Vector2(parentWh.x * 0.5f - rt.rect.width * 2.5f, -parentWh.y * 0.5f + rt.rect.height * 0.5f);
            }
        }
        Vector2 rtSize = rt.rect.size;
        float buttonSize = Settings.BTN_SIZE;
        // After placement the size is scaled by the global Settings.BTN_SIZE factor.
        rt.sizeDelta = new Vector2(rtSize.x * buttonSize, rtSize.y * buttonSize);
    }

    public void ClickBattleButton() {
        hudController.ButtonPressed(name);
    }
}
