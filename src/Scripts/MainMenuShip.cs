/*
 * Sails a menu ship around a loop of waypoints and lets a touch drag aim its camera pivot. Start
 * waits one frame, parents the main camera to PlaceForCamera, reads the stored sensitivity and
 * begins the endless RotateShip coroutine. Speed and turn rate come from upgrade values and reload
 * whenever ShipStats raises OnPurchase. Update handles touch input only; computer holds the
 * equivalent right-mouse-button version.
 */
using UnityEngine;
using System.Collections;

public class MainMenuShip : MonoBehaviour {
	
	public int ShipPrice;
	public float MaxSpeed, MaxRotSpeed, MaxHealth;
	public int	MaxNumbLongRangeGuns, MaxNumbShortRangeGuns;
	public GameObject[] LongRangeGuns, LeftShortRangeGuns, RightShortRangeGuns;
	
	private Transform MyCam;
	
	public float Sensitivity;
	public Transform CameraPivot;
	public Transform PlaceForCamera;
	
	public float MaxRotY, MaxPosRotX, MaxNegRotX;
	private float rotationY, rotationX;
	
	public Transform DirectionForward;
	private Vector3 shipDirection;
	public float Speed;
	private float RotationSpeed;
	
	[HideInInspector]
	public Transform WayPoints;
	public int WayPointsIndex;
	
	private bool buttonDown;
	private float shipOffsetRotY;
	
	private float tapTime;
	private int aimTouch;
	
	private Vector2 oldTouchPos;
	
	private int movingTouchId, movingIndex;
	
	private bool setGunStartRot = true;
	
	void OnEnable()
	{
		// The handler is removed again in OnDisable, so a disabled ship no longer reacts to
		// purchases.
		ShipStats.OnPurchase += initializeShip;
	}
	
	void OnDisable()
	{
		ShipStats.OnPurchase -= initializeShip;
	}
	
	IEnumerator Start()
	{
		yield return null;
		MyCam = Camera.main.transform;
		MyCam.parent = PlaceForCamera;
		MyCam.localPosition = Vector3.zero;
		MyCam.localRotation = Quaternion.identity;
		Sensitivity = SecurePlayerPrefs.GetFloat("AIM_SENSITIVITY", 1);
		
		initializeShip();
		StartCoroutine(RotateShip());
	}
	
	void initializeShip()
	{		
		// Upgrade values are clamped to the ship's limits. Speed is then divided by 3.6, the km/h
		// to m/s factor, so the default 20 gives about 5.56 per second when MaxSpeed is at least
		// 20.
		Speed = Mathf.Clamp(SecurePlayerPrefs.GetFloat("SpeedUpgrade", 20), 0, MaxSpeed) / 3.6f;
		RotationSpeed = Mathf.Clamp(SecurePlayerPrefs.GetFloat("RotationSpeedUpgrade", 5), 0, MaxRotSpeed);
	}
	
	IEnumerator RotateShip()
	{
		shipDirection = WayPoints.GetChild(WayPointsIndex).position;
		while(true)
		{
			Vector3 targetPos = new Vector3(shipDirection.x, transform.position.y, shipDirection.z);
			Quaternion targetRot = Quaternion.LookRotation(targetPos - transform.position);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRot, Time.deltaTime * RotationSpeed);
			transform.Translate(Vector3.forward * Time.deltaTime * Speed);
			
			// Once the bow faces the waypoint, the ship steers at the DirectionForward point
			// instead.
			if(transform.rotation == targetRot)
				shipDirection = DirectionForward.position;
				
			// Within 5 units the ship takes the next waypoint, wrapping to the first. With four
			// children, index 3 becomes 4, which exceeds 3, so it resets to 0.
			if (Vector3.Distance(transform.position, WayPoints.GetChild(WayPointsIndex).position) < 5)
			{
				WayPointsIndex++;
				if (WayPointsIndex > WayPoints.childCount - 1)
					WayPointsIndex = 0;
				shipDirection = WayPoints.GetChild(WayPointsIndex).position;
			}
			yield return null;
		}
	}
	
	void Update()
	{
		mobile();
	}
	
	private void computer()
	{
		if (Input.GetMouseButtonDown(1))
		{
			// Euler angles read back in the 0 to 360 range, so values above 300 shift to
			// negatives. For example, 350 becomes -10, which lets the clamps against negative
			// limits work.
			if (CameraPivot.localEulerAngles.x > 300)
				rotationX = CameraPivot.localEulerAngles.x - 360;
			else
				rotationX = CameraPivot.localEulerAngles.x;
			
			if (CameraPivot.localEulerAngles.y > 300)
				rotationY = CameraPivot.localEulerAngles.y - 360;
			else
				rotationY = CameraPivot.localEulerAngles.y;
				
			shipOffsetRotY = transform.rotation.eulerAngles.y;
				
			buttonDown = true;
		}
		else if (Input.GetMouseButtonUp(1))
			buttonDown = false;
		
		if (buttonDown)
		{
			rotationY += Sensitivity * Input.GetAxis("Mouse X");
			rotationY = Mathf.Clamp(rotationY, -MaxRotY, MaxRotY);
			
			rotationX -= Sensitivity * Input.GetAxis("Mouse Y");
			rotationX = Mathf.Clamp(rotationX, MaxNegRotX, MaxPosRotX);
			
			CameraPivot.localRotation = Quaternion.Euler(rotationX, rotationY, 0);
			
			if (CameraPivot.name == "DeckGunCamPivot")
				CameraPivot.rotation = Quaternion.Euler(CameraPivot.rotation.eulerAngles - new Vector3(0, transform.rotation.eulerAngles.y - shipOffsetRotY, 0));
		}
	}
	
	private void mobile()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			// The first touch that begins while none is tracked claims the aim. Only lifting or
			// cancelling that same finger releases it and requests a fresh start angle.
			if (Input.touches[i].phase == TouchPhase.Began)
			{
				if (!buttonDown)
				{
					buttonDown = true;
					movingTouchId = Input.touches[i].fingerId;
				}
			}
			else if (Input.touches[i].phase == TouchPhase.Ended || Input.touches[i].phase == TouchPhase.Canceled)
			{
				if (movingTouchId == Input.touches[i].fingerId)
				{
					buttonDown = false;
					setGunStartRot = true;
				}
			}
		}
		
		if (buttonDown)
		{
			// The tracked finger's index can change as other fingers come and go, so it is looked
			// up by fingerId every frame.
			for(int i = 0; i < Input.touchCount; i++)
			{
				if(Input.touches[i].fingerId == movingTouchId)
				{
					movingIndex = i;
					break;
				}
			}
				
			if (setGunStartRot)
			{
				if (CameraPivot.localEulerAngles.x > 300)
					rotationX = CameraPivot.localEulerAngles.x - 360;
				else
					rotationX = CameraPivot.localEulerAngles.x;
				
				if (CameraPivot.localEulerAngles.y > 300)
					rotationY = CameraPivot.localEulerAngles.y - 360;
				else
					rotationY = CameraPivot.localEulerAngles.y;
					
				shipOffsetRotY = transform.rotation.eulerAngles.y;
				
				oldTouchPos = Input.touches[movingIndex].position;
				setGunStartRot = false;
			}
				
			// Movement is scaled to percent of screen height: 54 pixels on a 1080-high screen
			// gives 5, which is multiplied by Sensitivity.
			Vector2 delta = new Vector2((Input.touches[movingIndex].position.x - oldTouchPos.x) / Screen.height * 100, (Input.touches[movingIndex].position.y - oldTouchPos.y) / Screen.height * 100);
				
			rotationY += Sensitivity * delta.x;
			rotationY = Mathf.Clamp(rotationY, -MaxRotY, MaxRotY);
			
			rotationX -= Sensitivity * delta.y;
			rotationX = Mathf.Clamp(rotationX, MaxNegRotX, MaxPosRotX);
				
			oldTouchPos = Input.touches[movingIndex].position;
				
			CameraPivot.localRotation = Quaternion.Euler(rotationX, rotationY, 0);
			
			// For this pivot, the change in ship yaw since the drag began is subtracted, so the
			// view keeps its world heading while the ship turns.
			if (CameraPivot.name == "DeckGunCamPivot")
				CameraPivot.rotation = Quaternion.Euler(CameraPivot.rotation.eulerAngles - new Vector3(0, transform.rotation.eulerAngles.y - shipOffsetRotY, 0));
		}
	}
}
