/*
 * Lets the player drag a battle button around the screen and keeps it inside the root rect. It
 * also stores the button's position and the shared button scale. Positions are saved per object
 * name in SecurePlayerPrefs, with 9999 meaning nothing is saved yet, and in that case Awake places
 * the known buttons along the bottom edge. ChangeSize previews a scale, and EndChangeSize commits
 * it to Settings.BTN_SIZE.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragButtons : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler 
{
    /// <summary>
    /// The keys are the object's name plus x or y, so two buttons with the same name share one
    /// saved position.
    /// </summary>
    public float ValueX
    {
        get
        {
            return SecurePlayerPrefs.GetFloat(Key+"x", 9999);
        }
        set
        {
            SecurePlayerPrefs.SetFloat(Key+"x", value);
        }
    }
    public float ValueY
    {
        get
        {
            return SecurePlayerPrefs.GetFloat(Key+"y", 9999);
        }
        set
        {
            SecurePlayerPrefs.SetFloat(Key+"y", value);
        }
    }

    private string Key;

    private RectTransform rectTrans;

    private Vector2 offSet = Vector2.zero;
    private Vector2 rectSize;
    private float size;

    void Awake()
    {
        Key = transform.name;

        Rect r = transform.root.GetComponent<RectTransform>().rect;
        // Holds the full size of the root rect; half of it gives the edge offsets used for
        // placement and clamping.
        offSet = new Vector2(r.width, r.height);
        rectTrans = GetComponent<RectTransform>();

        // Only X is tested against the 9999 sentinel; Y is then read as stored.
        if (ValueX != 9999)
            rectTrans.anchoredPosition = new Vector2(ValueX, ValueY);
        else
        {
            // ButtonLongRange sits in the bottom-left corner, and the other three line up leftward
            // from the bottom-right corner, one button width apart. Example: a root 1000 wide with
            // buttons 100 wide puts ShortRangeRightBtn at x 450, LongRangBtn at 350 and
            // ShortRangeLeftBtn at 250.
            if (gameObject.name == "ButtonLongRange")
                rectTrans.anchoredPosition = new Vector2(-offSet.x * 0.5f + rectTrans.rect.width * 0.5f, -offSet.y * 0.5f + rectTrans.rect.height * 0.5f);
            else if (gameObject.name == "ShortRangeRightBtn")
                rectTrans.anchoredPosition = new Vector2(offSet.x * 0.5f - rectTrans.rect.width * 0.5f, -offSet.y * 0.5f + rectTrans.rect.height * 0.5f);
            else if (gameObject.name == "LongRangBtn")
                rectTrans.anchoredPosition = new Vector2(offSet.x * 0.5f - rectTrans.rect.width * 1.5f, -offSet.y * 0.5f + rectTrans.rect.height * 0.5f);
            else if (gameObject.name == "ShortRangeLeftBtn")
                rectTrans.anchoredPosition = new Vector2(offSet.x * 0.5f - rectTrans.rect.width * 2.5f, -offSet.y * 0.5f + rectTrans.rect.height * 0.5f);
        }

        // The unscaled size is kept so that every later scale applies to it rather than to an
        // already scaled size.
        rectSize = rectTrans.rect.size;
        size = Settings.BTN_SIZE;
        rectTrans.sizeDelta = new Vector2(rectSize.x * size, rectSize.y * size);
       
        // Saving at once stores the default placement, so later runs take the saved branch.
        saveButtonPosition();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The button jumps to the pointer, then its anchored position is clamped so its half
        // extents stay within half the root size on each axis.
        transform.position = Input.mousePosition;

        rectTrans.anchoredPosition = new Vector2(Mathf.Clamp(rectTrans.anchoredPosition.x, -offSet.x * 0.5f + rectTrans.rect.width * 0.5f, offSet.x * 0.5f - rectTrans.rect.width * 0.5f),
                                                 Mathf.Clamp(rectTrans.anchoredPosition.y, -offSet.y * 0.5f + rectTrans.rect.height * 0.5f, offSet.y * 0.5f - rectTrans.rect.height * 0.5f));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        saveButtonPosition();
    }

    private void saveButtonPosition()
    {
        ValueX = rectTrans.anchoredPosition.x;
        ValueY = rectTrans.anchoredPosition.y;
    }

    public void ChangeSize(float val)
    {
        if (rectTrans == null) return; // not awake yet: Awake applies BTN_SIZE itself
        size = val;
        // Scaling from rectSize stops repeated calls from compounding: 1.2 then 1.5 gives 1.5
        // times the original size, not 1.8 times.
        rectTrans.sizeDelta = new Vector2(rectSize.x * val, rectSize.y * val);
    }

    /// <summary>
    /// Only this commits the previewed size; ChangeSize alone leaves Settings.BTN_SIZE unchanged.
    /// </summary>
    public void EndChangeSize()
    {
        Settings.BTN_SIZE = size;
    }
}
