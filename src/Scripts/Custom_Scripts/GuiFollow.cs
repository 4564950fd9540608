/*
 * Gives a ship a floating health bar and name label on the battle canvas that follow the ship on
 * screen, fade with distance and hide when behind the camera or far away. The bar lives outside
 * the ship's hierarchy, so OnDisable and OnDestroy carry the ship's state over to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiFollow : MonoBehaviour
{
    public GameObject UI_HealthBar;
    public Transform ParentP;

    [HideInInspector]
    public Image HealthBar;
    [HideInInspector]
    public Text PlayerNameTxt;

    private Camera MainCamera;

    private RectTransform guiGraph;
    private CanvasGroup uiShipGroup;

    private Vector3 screenPosition;
    private Vector2 offset;
    private Vector2 scale;

    private float distanceFromCam;

    private void Awake()
    {
        MainCamera = Camera.main;
        // The canvas is the root of UI_Battle's GameInfo object, reached through
        // ShipController.Scripts.
        GameObject guiBattle = GetComponent<ShipController>().Scripts.GetComponent<UI_Battle>().GameInfo.transform.root.gameObject;
        GameObject healthBar = Instantiate(UI_HealthBar) as GameObject;
        healthBar.transform.SetParent(guiBattle.transform, false);
        guiGraph = healthBar.GetComponent<RectTransform>();
        HealthBar = healthBar.transform.FindChild("HealthBar").GetComponent<Image>();
        PlayerNameTxt = healthBar.transform.FindChild("ShipName").GetComponent<Text>();
        uiShipGroup = healthBar.GetComponent<CanvasGroup>();

        // Screen size and the canvas-to-screen ratio are measured once here and reused every
        // frame.
        offset = new Vector2(Screen.width, Screen.height);
        scale = new Vector2(guiBattle.GetComponent<RectTransform>().rect.size.x / Screen.width, guiBattle.GetComponent<RectTransform>().rect.size.y / Screen.height);
    }

    void Start()
    {
        // Index 0 draws the bar behind the other canvas children.
        guiGraph.SetSiblingIndex(0);
    }

    void OnDisable()
    {
        if (guiGraph)
        {
            guiGraph.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (guiGraph)
        {
            Destroy(guiGraph.gameObject);
        }
    }

     void Update()
    {
         screenPosition = MainCamera.WorldToScreenPoint(ParentP.position);
         distanceFromCam = Vector3.Distance(ParentP.position, MainCamera.transform.position);
         // A z of 0 or less means the ship is behind the camera.
         if (screenPosition.z > 0f && (distanceFromCam) < 500)
         {
             guiGraph.gameObject.SetActive(true);
             // Full opacity up to 250 units, then a linear fade: 375 units gives 0.5 and 500 gives
             // 0.
             uiShipGroup.alpha = Mathf.Clamp(1.0f - (distanceFromCam - 250) / 250,0,1);
             guiGraph.anchoredPosition = // where we reset the guiGraph's position and then set it to the screenPosition of the 3d object
             new Vector2((screenPosition.x - offset.x * 0.5f) * scale.x, (screenPosition.y - offset.y * 0.5f) * scale.y);
         }
         else
         {
             guiGraph.gameObject.SetActive(false);
         }
    }
}
