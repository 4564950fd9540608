/*
 * Turns player input into aiming and steering for the ship. A short tap on the water rotates the
 * ship toward the tapped point, and a drag turns the camera pivot and every gun of the static
 * ActiveGun together. Update uses only the touch path in mobile; computer holds the same logic for
 * mouse and keyboard. Aiming keeps its own pitch and yaw in rotationX and rotationY, seeded from
 * CameraPivot when a drag starts and clamped to MaxNegRotX..MaxPosRotX and ±MaxRotY; this class
 * never assigns those limits or CameraPivot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyCamera : MonoBehaviour
{
    private Camera MyCam;
    public Transform Ship;
    public LayerMask Water;
    public float Sensitivity;
    [HideInInspector]
    public Transform CameraPivot;
    [HideInInspector]
    public float MaxRotY, MaxPosRotX, MaxNegRotX;
    private float rotationY, rotationX;
    /// <summary>
    /// Static, so whichever instance runs aims this one gun group, whose Guns transforms follow the
    /// camera.
    /// </summary>
    public static Gun ActiveGun;
    private GameObject shootButton;
    private bool buttonDown;
    /// <summary>
    /// Ship yaw when the drag began, used to cancel the ship's later turning on the deck-gun pivot.
    /// </summary>
    private float shipOffsetRotY;

    /// <summary>
    /// Time the last left-click began outside the UI; a release within 0.15 s counts as a tap.
    /// </summary>
    private float tapTime;

    private int aimTouch;
    private Vector2 oldTouchPos;
    private float beganTouchTime;
    /// <summary>
    /// Finger that owns the current drag; movingIndex is its slot in Input.touches this frame.
    /// </summary>
    private int movingTouchId;
    private int movingIndex;
    /// <summary>
    /// True when the next drag must re-seed rotationX and rotationY from the pivot.
    /// </summary>
    private bool setGunStartRot = true;


    // Use this for initialization
    void Start()
    {
        MyCam = Camera.main;
        MyCam.gameObject.SetActive(true);
        // Aim sensitivity is saved in SecurePlayerPrefs and defaults to 1.
        Sensitivity = SecurePlayerPrefs.GetFloat("AIM_SENSITIVITY", 1);
    }

    // Update is called once per frame
    void Update()
    {
        mobile();
    }

    void computer()
    {
        // keyboard Input
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space triggers the same HUD button press as the on-screen shoot button.
            GetComponent<HUDController>().ButtonPressed(shootButton.name);
        }

        //mouse Input
        if (Input.GetMouseButtonDown(0))
        {
            // Clicks over the UI are not timed, so they cannot count as a tap on the water.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                tapTime = Time.time;
            }
        }
        else if (Input.GetMouseButtonUp(0) && Time.time - tapTime < 0.15f)
        {
            RaycastHit hit;
            Ray ray = MyCam.ScreenPointToRay(Input.mousePosition);
            // Only the Water layer within 1000 units is hit, and the hit point becomes the ship's
            // new heading target.
            if (Physics.Raycast(ray, out hit, 1000, Water.value))
            {
                Ship.GetComponent<ShipController>().StartShipRotation(hit.point);
            }
        }



        if (Input.GetMouseButtonDown(1))
        {
            // localEulerAngles run from 0 to 360, so values above 300 are shifted down: 350
            // becomes -10, which keeps the clamp below working for small negative angles.
            if (CameraPivot.localEulerAngles.x > 300)
            {
                rotationX = CameraPivot.localEulerAngles.x - 360;
            }
            else
            {
                rotationX = CameraPivot.localEulerAngles.x;
            }
            if (CameraPivot.localEulerAngles.y > 300)
            {
                rotationY = CameraPivot.localEulerAngles.y - 360;
            }
            else
            {
                rotationY = CameraPivot.localEulerAngles.y;
            }
            shipOffsetRotY = transform.rotation.eulerAngles.y;
            buttonDown = true;
        }
        else if (Input.GetMouseButtonUp(1))
        {
            buttonDown = false;
        }
        if (buttonDown)
        {
            rotationY += Sensitivity * Input.GetAxis("Mouse X");
            rotationY = Mathf.Clamp(rotationY, -MaxRotY, MaxRotY);
            rotationX -= Sensitivity * Input.GetAxis("Mouse Y");
            rotationX = Mathf.Clamp(rotationX, MaxNegRotX, MaxPosRotX);
            CameraPivot.localRotation = Quaternion.Euler(rotationX, rotationY, 0);

            //zbog spin efekta u garrow class
            if (CameraPivot.name == "DeckGunCamPivot")
            {
                // On the deck-gun pivot this subtracts how far the ship has turned since the drag
                // began, so the view's world yaw stays put while the ship spins.
                CameraPivot.rotation = Quaternion.Euler(CameraPivot.rotation.eulerAngles - new Vector3(0, (transform.rotation.eulerAngles.y - shipOffsetRotY), 0));
            }
            // ovde se za ActiveGun dodaju svi nodovi lafeta u toj seriji
            foreach (Transform g in ActiveGun.Guns)
            {
                if (g)
                {
                    // Each gun yaws with the pivot, and its cannon pitches with rotationX, offset
                    // by -50 degrees on the deck gun.
                    g.localRotation = Quaternion.Euler(0, CameraPivot.localEulerAngles.y, 0);
                    if (CameraPivot.name == "DeckGunCamPivot")
                    {
                        g.FindChild("Cannon Holder/Cannon").localRotation = Quaternion.Euler(rotationX - 50, 0, 0);
                    }
                    else
                    {
                        g.FindChild("Cannon Holder/Cannon").localRotation = Quaternion.Euler(rotationX, 0, 0);
                    }
                }
            }
        }		
	}

    void mobile()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].phase == TouchPhase.Began)
            {
                // A touch that starts outside the UI starts the tap timer; all fingers share this
                // one timestamp.
                if (!EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
                {
                    beganTouchTime = Time.time;
                }
            }
            else if (Input.touches[i].phase == TouchPhase.Moved)
            {
                // The first finger to move becomes the aiming finger; other fingers are ignored
                // until it lifts.
                if (!buttonDown)
                {
                    buttonDown = true;
                    movingTouchId = Input.touches[i].fingerId;
                }
            }
            else if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
            {
                // A finger lifted within 0.15 s of the last begin is a tap and raycasts onto the
                // water, as with the mouse.
                if (Input.touches[i].phase == TouchPhase.Ended && Time.time - beganTouchTime < 0.15)
                {
                    RaycastHit hit;
                    Ray ray = MyCam.ScreenPointToRay(Input.touches[i].position);
                    if (Physics.Raycast(ray, out hit, 1000, Water.value))
                    {
                        Ship.GetComponent<ShipController>().StartShipRotation(hit.point);
                    }
                }
                // Only lifting the aiming finger ends the drag and asks for re-seeding on the next
                // one.
                if (movingTouchId == Input.touches[i].fingerId)
                {
                    buttonDown = false;
                    setGunStartRot = true;
                }
            }
        }
        if (buttonDown)
        {

            // The aiming finger's index can change between frames as other fingers come and go, so
            // it is looked up each frame.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].fingerId == movingTouchId)
                {
                    movingIndex = i;
                    break;
                }
            }

            if (setGunStartRot)
            {
                if (CameraPivot.localEulerAngles.x > 300)
                {
                    rotationX = CameraPivot.localEulerAngles.x - 360;
                }
                else
                {
                    rotationX = CameraPivot.localEulerAngles.x;
                }
                if (CameraPivot.localEulerAngles.y > 300)
                {
                    rotationY = CameraPivot.localEulerAngles.y - 360;
                }
                else
                {
                    rotationY = CameraPivot.localEulerAngles.y;
                }
                shipOffsetRotY = transform.rotation.eulerAngles.y;
                // The first frame of a drag stores the finger position, so the delta starts at
                // zero.
                oldTouchPos = Input.GetTouch(movingIndex).position;
                setGunStartRot = false;
            }
            // Movement is scaled by screen height, so a drag of a tenth of the height gives 10
            // times Sensitivity degrees at any resolution.
            Vector2 delta = new Vector2((Input.touches[movingIndex].position.x - oldTouchPos.x) / Screen.height * 100,
                                           (Input.touches[movingIndex].position.y - oldTouchPos.y) / Screen.height * 100);
            rotationY += Sensitivity * delta.x;
            rotationY = Mathf.Clamp(rotationY, -MaxRotY, MaxRotY);
            // Moving the finger up lowers rotationX.
            rotationX -= Sensitivity * delta.y;
            rotationX = Mathf.Clamp(rotationX, MaxNegRotX, MaxPosRotX);
            oldTouchPos = Input.touches[movingIndex].position;
            CameraPivot.localRotation = Quaternion.Euler(rotationX, rotationY, 0);

            //zbog spin efekta u garrow class
            if (CameraPivot.name == "DeckGunCamPivot")
            {
                CameraPivot.rotation = Quaternion.Euler(CameraPivot.rotation.eulerAngles - new Vector3(0, (transform.rotation.eulerAngles.y - shipOffsetRotY), 0));
            }

            // ovde se za ActiveGun dodaju svi lafeti u toj seriji
            foreach (Transform g in ActiveGun.Guns)
            {
                if (g)
                {
                    g.localRotation = Quaternion.Euler(0, CameraPivot.localEulerAngles.y, 0);
                    if (CameraPivot.name == "DeckGunCamPivot")
                    {
                        g.FindChild("Cannon Holder/Cannon").localRotation = Quaternion.Euler(rotationX - 50, 0, 0);
                    }
                    else
                    {
                        g.FindChild("Cannon Holder/Cannon").localRotation = Quaternion.Euler(rotationX, 0, 0);
                    }
                }
            }
        }
    }

}
