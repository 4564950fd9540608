/*
 * Switches the active gun between the deck gun and the two side guns, moves the main camera onto
 * the chosen gun and routes fire input to the matching shot. ButtonPressed invokes the method
 * whose name it is given. Selecting a gun renames ShootButton to ButtonLongRange or
 * ButtonShortRange, which are the names of the fire methods. Each camera move reparents the camera
 * and eases it to the gun's local origin over MyCameraSpeed seconds. Choosing a short-range gun
 * hides ObjectsToHide after that same delay.
 */
using UnityEngine;
using System.Collections;

public class HUDController : Photon.MonoBehaviour
{
    public float MyCameraSpeed;

    public LayerMask Water;

    public GameObject[] ObjectsToHide;

    public Gun DeckGun;
    public Gun LeftGun;
    public Gun RightGun;

   [HideInInspector] 
   public GameObject ShootButton;
    
    private Transform croshair;

    private Transform MainCamera;
    private MyCamera myCam;

	void Start ()
	{
        MainCamera = Camera.main.transform;
        myCam = transform.GetComponent<MyCamera>();

        croshair = MainCamera.FindChild("Croshair");

        UI_Battle uiBattle = GetComponent<ShipController>().Scripts.GetComponent<UI_Battle>();

        ShootButton = uiBattle.ShootBtn;
        ShootButton.GetComponent<BattleButtons>().hudController = this;

        uiBattle.LongRangBtn.GetComponent<BattleButtons>().hudController = this;
        uiBattle.ShortRangeLeftBtn.GetComponent<BattleButtons>().hudController = this;
        uiBattle.ShortRangeRightBtn.GetComponent<BattleButtons>().hudController = this;
    }

    /// <summary>
    /// Dispatch is by method name through Invoke with no delay, so buttonName must match a method
    /// here exactly. Presses are dropped when this object is inactive or the connection flag is
    /// false.
    /// </summary>
    public void ButtonPressed(string buttonName)
    {
        if (gameObject.activeSelf && PhotonController.IS_CONNECTION_OK)
            Invoke (buttonName, 0);
    }

    public void LongRangBtn()
    {
        croshair.gameObject.SetActive(true);

        MyCamera.ActiveGun = DeckGun;
        setUpCamera();

        ShootButton.name = "ButtonLongRange";
        // Cancels any pending hide from an earlier short-range selection, so the objects stay
        // shown for the deck gun.
        CancelInvoke("invokeObjectsToHide");
        objectToHideOnOFF(true);

        LeftGun.GetComponent<BallShortRangePath>().StopDrawPath();
        RightGun.GetComponent<BallShortRangePath>().StopDrawPath();
    }

    private void ShortRangeLeftBtn()
    {
        croshair.gameObject.SetActive(false);

        MyCamera.ActiveGun = LeftGun;
        setUpCamera();

        ShootButton.name = "ButtonShortRange";
        // The hide is timed to MyCameraSpeed, the length of the camera move.
        Invoke("invokeObjectsToHide", MyCameraSpeed);

        RightGun.GetComponent<BallShortRangePath>().StopDrawPath();
        LeftGun.GetComponent<BallShortRangePath>().StartDrawPath(MyCameraSpeed);
    }

    private void ShortRangeRightBtn()
    {
        croshair.gameObject.SetActive(false);

        MyCamera.ActiveGun = RightGun;
        setUpCamera();

        ShootButton.name = "ButtonShortRange";
        Invoke("invokeObjectsToHide", MyCameraSpeed);

        LeftGun.GetComponent<BallShortRangePath>().StopDrawPath();
        RightGun.GetComponent<BallShortRangePath>().StartDrawPath(MyCameraSpeed);
    }

    private void ButtonLongRange()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay (Camera.main.WorldToScreenPoint(croshair.position));
        // The ray goes through the crosshair's screen point and checks the Water mask up to 1000
        // units; if nothing is hit, no shot is fired.
        if (Physics.Raycast(ray, out hit, 1000, Water))
            MyCamera.ActiveGun.ShootLongRange(hit.point);
    }

    private void ButtonShortRange()
    {
        MyCamera.ActiveGun.ShootShortRange();
    }

    public void DeathCamera()
    {
        MyCamera.ActiveGun = DeckGun;

        // The camera snaps to the deck gun's place with no easing, then is detached so it stays
        // where it is in the world.
        MainCamera.parent = MyCamera.ActiveGun.PlaceForCamera;
        myCam.CameraPivot = MyCamera.ActiveGun.GunCameraPivot;

        MainCamera.localPosition = new Vector3(0, 0, 0);
        MainCamera.localRotation = Quaternion.identity;

        MainCamera.transform.parent = null;
    }

    private void setUpCamera()
    {
        // Setting the parent keeps the camera's world pose, so its local offset is usually
        // non-zero here, and moveCamera eases that offset away.
        MainCamera.parent = MyCamera.ActiveGun.PlaceForCamera;
        myCam.CameraPivot = MyCamera.ActiveGun.GunCameraPivot;
        myCam.MaxRotY = MyCamera.ActiveGun.MaxRotY;
        myCam.MaxPosRotX = MyCamera.ActiveGun.MaxPosRotX;
        myCam.MaxNegRotX = MyCamera.ActiveGun.MaxNegRotX;

        // Stopping by name first keeps two easing runs from fighting when guns are switched
        // quickly. This works because the coroutine is started by name.
        StopCoroutine("moveCamera");
        StartCoroutine("moveCamera");
    }

    private IEnumerator moveCamera()
    {
        Vector3 fromPos = MainCamera.localPosition;
        Quaternion fromRot = MainCamera.localRotation;

        float timer = 0;
        while (timer <= 1)
        {
            // Progress is deltaTime divided by MyCameraSpeed, so the move takes about that many
            // seconds: 0.5 seconds at 60 frames per second is about 30 frames.
            timer += Time.deltaTime / MyCameraSpeed; 

            MainCamera.localPosition = Vector3.Lerp(fromPos, new Vector3(0, 0, 0), timer);
            MainCamera.localRotation = Quaternion.Lerp(fromRot, Quaternion.identity, timer);

            yield return null;
        }

        // Ends exactly at the gun's origin whatever the frame timing was.
        MainCamera.localPosition = new Vector3(0, 0, 0); 
        MainCamera.localRotation = Quaternion.identity; 
    }

    private void invokeObjectsToHide()
    {
        objectToHideOnOFF(false);
    }

    private void objectToHideOnOFF(bool OnOFF)
    {
        foreach (var obj in ObjectsToHide) 
            obj.SetActive(OnOFF);
    }
}
