/*
 * Drives the main-menu ship screen. It keeps which ships are unlocked in SecurePlayerPrefs, splits
 * the fixed roster into locked and unlocked name lists, and spawns a preview prefab named "Menu"
 * plus the ship name for the ship being browsed. The browsing arrows cycle either the locked list
 * (the shop) or the unlocked list (the player's own ships, which also changes the saved current
 * ship). Buying with gold, or through BuyShipForRealMoney, sets the unlock flag, rebuilds both
 * lists and raises the static OnPurchase event, which makes this class and every enabled Upgrade
 * redraw. InstantiateShip must run before updateButtons, because updateButtons reads its stats
 * from the spawned ship.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShipStats : MonoBehaviour {

    #region Events
    public delegate void Purchase();
    /// <summary>
    /// Static, so every subscriber hears every purchase: ShipStats refreshes its stat labels and
    /// each Upgrade redraws its bar and cost.
    /// </summary>
    public static event Purchase OnPurchase;

    /// <summary>
    /// The null check covers the case where nothing is subscribed; invoking a null delegate would
    /// throw.
    /// </summary>
    public static void PurchaseComplited() {
        if (OnPurchase != null) {
            OnPurchase();
        }
    }
    #endregion

    #region private members
    /// <summary>
    /// Names of ships still locked, in the roster's fixed order; setupLockedAndUnlockedShipsList
    /// rebuilds it from scratch.
    /// </summary>
    private List<string> lockedShips;

    /// <summary>
    /// Position within lockedShips for the shop browser; it wraps at both ends.
    /// </summary>
    private int lockedShipsIndex;
    #endregion

    #region public fields
    public string CurrentLockedShipName;

    /// <summary>
    /// Always starts with Etruscan, followed by each unlocked ship in roster order.
    /// </summary>
    public List<string> UnlockedShips;

    /// <summary>
    /// Position within UnlockedShips; setupLockedAndUnlockedShipsList leaves it on the last entry.
    /// </summary>
    private int unlockedShipsIndex;

    private Transform mainMenuWayPoints;

    [HideInInspector]
    public GameObject TrenutniBrodGO;

    public Transform ShipStatsButtons;

    public Transform GunStatsButtons;

    /// <summary>
    /// Upgrade bars whose MaxValue updateButtons overwrites with the current ship's limits.
    /// </summary>
    public Upgrade CurrentSpeed;
    public Upgrade CurrentRotSpeed;
    public Upgrade CurrentHealth;

    private float maxSpeed;
    private float maxRotSpeed;
    private float maxHealth;

    public Text ShipName;
    public Text MyShipName;
    public Text ShipsPrice;

    public Text MaxSpeed;
    public Text MaxRotationsSpeed;
    public Text MaxHealth;
    public Text MaxLongRangeGuns;
    public Text MaxShortRangeGuns;

    public Button ShopShips;

    #endregion

    #region Properties
    /// <summary>
    /// Unlock flags are stored as strings, and only the exact marker "Otkljucan" reads as unlocked,
    /// so a missing key falls back to the default and reads as locked. The setter writes only on
    /// true, so assigning false never relocks a ship.
    /// </summary>
    public bool IsGreekScoutlUnlocked {
        get {
            return SecurePlayerPrefs.GetString("Greek_Scout", "Zakljucan") == "Otkljucan" ? true : false;
        }
        set {
            if (value) {
                SecurePlayerPrefs.SetString("Greek_Scout", "Otkljucan");
            }
        }
    }
    public bool IsChineseJunkUnlocked {
        get {
            return SecurePlayerPrefs.GetString("Chinese_Junk", "Zakljucan") == "Otkljucan" ? true : false;
        }
        set {
            if (value) {
                SecurePlayerPrefs.SetString("Chinese_Junk", "Otkljucan");
            }

        }
    }
    public bool IsNinaUnlocked {
        get {
            return SecurePlayerPrefs.GetString("Nina", "Zakljucan") == "Otkljucan" ? true : false;
        }
        set {
            if (value) {
                SecurePlayerPrefs.SetString("Nina", "Otkljucan");
            }
        }
    }
    public bool IsHMSSurpriseUnlocked {
        get {
            return SecurePlayerPrefs.GetString("Hms_Surprise", "Zakljucan") == "Otkljucan" ? true : false;
        }
        set {
            if (value) {
                SecurePlayerPrefs.SetString("Hms_Surprise", "Otkljucan");
            }
        }
    }
    public bool IsBlackPearlUnlocked {
        get {
            return SecurePlayerPrefs.GetString("Black_Pearl", "Zakljucan") == "Otkljucan" ? true : false;
        }
        set {
            if (value) {
                SecurePlayerPrefs.SetString("Black_Pearl", "Otkljucan");
            }
        }
    }
    /// <summary>
    /// Name of the ship the player sails; it defaults to Etruscan, which is always in
    /// UnlockedShips.
    /// </summary>
    public string TrenutniBrod {
        get {
            return SecurePlayerPrefs.GetString("TrenutniBrod", "Etruscan");
        }
        set {
            SecurePlayerPrefs.SetString("TrenutniBrod", value);
        }
    }

    #endregion

    void OnEnable() {
        // Subscribed only while enabled, so a disabled menu does not refresh its buttons on a
        // purchase.
        ShipStats.OnPurchase += updateButtons;
    }
    void OnDisable() {
        ShipStats.OnPurchase -= updateButtons;
    }

    /// <summary>
    /// Builds the lists in Awake so they exist before Start reads UnlockedShips.
    /// </summary>
    void Awake() {
        setupLockedAndUnlockedShipsList();
    }

    IEnumerator Start() {
        // Waits one frame before looking up MainMenuWayPoints by name; if no such object is found,
        // reading .transform throws.
        yield return null;
        mainMenuWayPoints = GameObject.Find("MainMenuWayPoints").transform;
        // If the saved ship is unlocked, its index is used. Otherwise the index stays where setup
        // left it, on the last unlocked ship, and that ship becomes the saved one. Example: a
        // saved Nina while only Greek_Scout is unlocked gives [Etruscan, Greek_Scout] at index 1,
        // so Greek_Scout is saved and shown.
        if (UnlockedShips.Contains(TrenutniBrod)) {
            unlockedShipsIndex = UnlockedShips.IndexOf(TrenutniBrod);
        }
        TrenutniBrod = UnlockedShips[unlockedShipsIndex];
        InstantiateShip(TrenutniBrod);
        // Another frame passes between spawning the ship and reading its stats in updateButtons.
        yield return null;
        updateButtons();
    }

    private void InstantiateShip(string shipName) {
        MainMenuShip mms;
        if (TrenutniBrodGO == null) {
            // First spawn: the ship is placed on the first waypoint child and starts its route at
            // index 0.
            TrenutniBrodGO = Instantiate(Resources.Load("Menu" + shipName), mainMenuWayPoints.GetChild(0).position, mainMenuWayPoints.GetChild(0).rotation) as GameObject;
            mms = TrenutniBrodGO.GetComponent<MainMenuShip>();
            mms.WayPoints = mainMenuWayPoints;
            mms.WayPointsIndex = 0;
        }
        else {
            // Detaches the main camera first so that, if it is parented under the old ship,
            // Destroy does not remove it along with the ship.
            Camera.main.transform.parent = null;
            Vector3 pos = TrenutniBrodGO.transform.position;
            Quaternion rot = TrenutniBrodGO.transform.rotation;
            mms = TrenutniBrodGO.GetComponent<MainMenuShip>();
            Quaternion camerapivotRot = mms.CameraPivot.rotation;
            // Waypoint index, position, rotation and camera pivot rotation are copied from the old
            // ship, so the swapped ship carries on the same route from the same spot and view.
            int index = mms.WayPointsIndex;
            Destroy(TrenutniBrodGO);
            TrenutniBrodGO = Instantiate(Resources.Load("Menu" + shipName), pos, rot) as GameObject;
            mms = TrenutniBrodGO.GetComponent<MainMenuShip>();
            mms.WayPoints = mainMenuWayPoints;
            mms.WayPointsIndex = index;
            mms.CameraPivot.rotation = camerapivotRot;
        } 
        // These labels come from the spawned prefab, so ShipsPrice holds the price of the last
        // ship instantiated; ClickBuyShip parses it back as an int.
        ShipsPrice.text = mms.ShipPrice.ToString();
        // Underscores become spaces for display, e.g. Black_Pearl shows as Black Pearl.
        ShipName.text = shipName.Replace('_', ' ');
        MyShipName.text = shipName.Replace('_', ' ');
        // The rich-text tags make the number bold and navy.
        MaxSpeed.text = "MAX <b><color=navy>" + mms.MaxSpeed.ToString() + "</color></b> Km/h";
        MaxRotationsSpeed.text = "MAX <b><color=navy>" + mms.MaxRotSpeed.ToString() + "</color></b> Deg/s";
        MaxHealth.text = "MAX <b><color=navy>" + mms.MaxHealth.ToString() + "</color></b> HP";

        MaxLongRangeGuns.text = "GUNS <b><color=navy>" + mms.MaxNumbLongRangeGuns.ToString() + "</color></b>";
        MaxShortRangeGuns.text = "GUNS <b><color=navy>" + mms.MaxNumbShortRangeGuns.ToString() + "</color></b>";

    }

    private void updateButtons() {
        // Limits are read from the spawned ship, so TrenutniBrodGO must exist; it is null before
        // the first InstantiateShip.
        MainMenuShip mms = TrenutniBrodGO.GetComponent<MainMenuShip>();

        maxSpeed = mms.MaxSpeed;
        maxRotSpeed = mms.MaxRotSpeed;
        maxHealth = mms.MaxHealth;

        // Caps each Upgrade bar at the current ship's maximum.
        CurrentSpeed.MaxValue = maxSpeed;
        CurrentRotSpeed.MaxValue = maxRotSpeed;
        CurrentHealth.MaxValue = maxHealth;


        // Stored upgrade values are shown clamped to the ship's limit. A saved speed of 14 on a
        // ship with MaxSpeed 12 shows 12 Km/h, and the stored value is not changed.
        ShipStatsButtons.FindChild("Speed/Button/Text").GetComponent<Text>().text = Mathf.Clamp(CurrentSpeed.Value, 0, maxSpeed) + " Km/h";
        ShipStatsButtons.FindChild("RotationSpeed/Button/Text").GetComponent<Text>().text = Mathf.Clamp(CurrentRotSpeed.Value, 0, maxRotSpeed) + " Deg/s";
        ShipStatsButtons.FindChild("Health/Button/Text").GetComponent<Text>().text = Mathf.Clamp(CurrentHealth.Value, 0, maxHealth) + " Hp";

        //------------------------------------------------    GUNS BUTTONS   ---------------------------------------------//
        GunStatsButtons.FindChild("LongLarange/Button/Text").GetComponent<Text>().text = TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbLongRangeGuns.ToString();
        GunStatsButtons.FindChild("ShortRange/Button/Text").GetComponent<Text>().text = TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns.ToString();

        // The gun purchase buttons on this object are refreshed last, after the ship stats.
        GetComponent<BuyGuns>().UpdateBuyGunsButtons();
    }

    //-----------------------------------prvi deo prodavnice ----------------------------------------------\\

    public void ShowLockedShips() {
        // Always opens the shop on the first locked ship. With no locked ships the list is empty,
        // and that is when setupLockedAndUnlockedShipsList makes ShopShips non-interactable.
        lockedShipsIndex = 0;
        CurrentLockedShipName = lockedShips[lockedShipsIndex];
        InstantiateShip(CurrentLockedShipName);
        // Passes the shown ship's name to InAppPurchase for its price display.
        GetComponent<InAppPurchase>().ShowShipsPrice(CurrentLockedShipName);
    }

    public void ShowMyShip() {
        InstantiateShip(TrenutniBrod);
    }

    public void ClickNextLockedShip() {
        GetComponent<MainMenu>().clickMenuSound.Play();
        // Wraps forward: with three locked ships, index 2 advances to 0.
        lockedShipsIndex++;
        if (lockedShipsIndex > lockedShips.Count - 1) {
            lockedShipsIndex = 0;
        }
        CurrentLockedShipName = lockedShips[lockedShipsIndex];
        InstantiateShip(CurrentLockedShipName);
        GetComponent<InAppPurchase>().ShowShipsPrice(CurrentLockedShipName);
    }

    public void ClickPreviousLockedShip() {
        GetComponent<MainMenu>().clickMenuSound.Play();
        // Wraps backward: index 0 goes to the last locked ship.
        lockedShipsIndex--;
        if (lockedShipsIndex < 0) {
            lockedShipsIndex = lockedShips.Count - 1;
        }
        CurrentLockedShipName = lockedShips[lockedShipsIndex];
        InstantiateShip(CurrentLockedShipName);
        GetComponent<InAppPurchase>().ShowShipsPrice(CurrentLockedShipName);

    }

    //-----------------------------------Drugi deo prodavnice ----------------------------------------------\\

    public void ClickNextUnlockedShip() {
        GetComponent<MainMenu>().clickMenuSound.Play();
        // Browsing owned ships also saves each one as TrenutniBrod, then refreshes the stat
        // buttons for it.
        unlockedShipsIndex++;
        if (unlockedShipsIndex > UnlockedShips.Count - 1) {
            unlockedShipsIndex = 0;
        }
        TrenutniBrod = UnlockedShips[unlockedShipsIndex];
        InstantiateShip(TrenutniBrod);
        updateButtons();
    }

    public void ClickPreviousUnlockedShip() {
        GetComponent<MainMenu>().clickMenuSound.Play();
        unlockedShipsIndex--;
        if (unlockedShipsIndex < 0) {
            unlockedShipsIndex = UnlockedShips.Count - 1;
        }
        TrenutniBrod = UnlockedShips[unlockedShipsIndex];
        InstantiateShip(TrenutniBrod);
        updateButtons();
    }

    //-----------------------------------kod otključavanja novog broda ----------------------------------------------\\

    public void ClickBuyShip() {
        GetComponent<MainMenu>().clickMenuSound.Play();
        // The price is read back from the ShipsPrice label that InstantiateShip filled for the
        // ship on display.
        if (PlayerStats.ZLATO >= int.Parse(ShipsPrice.text)) {
            GetComponent<MainMenu>().clickBuySound.Play();
            // The ship bought is the one at lockedShipsIndex, that is, the one being shown.
            TrenutniBrod = lockedShips[lockedShipsIndex];
            InstantiateShip(TrenutniBrod);

            // Only these five names have flags; Etruscan needs none.
            if (TrenutniBrod == "Greek_Scout") {
                IsGreekScoutlUnlocked = true;
            }
            else if (TrenutniBrod == "Chinese_Junk") {
                IsChineseJunkUnlocked = true;
            }
            else if (TrenutniBrod == "Nina") {
                IsNinaUnlocked = true;
            }
            else if (TrenutniBrod == "Hms_Surprise") {
                IsHMSSurpriseUnlocked = true;
            }
            else if (TrenutniBrod == "Black_Pearl") {
                IsBlackPearlUnlocked = true;
            }
            // Rebuilding drops the bought ship from lockedShips, resets lockedShipsIndex to 0 and
            // moves unlockedShipsIndex to the last unlocked entry.
            setupLockedAndUnlockedShipsList();
            // Parsing again gives the same price, because InstantiateShip above loaded the same
            // ship and rewrote the label with its price.
            PlayerStats.ZLATO -= int.Parse(ShipsPrice.text);
            PurchaseComplited();
            GetComponent<MainMenu>().ClickBackButton();
            updateButtons();
        }
        else {
            // Not enough gold: another click sound plays and MainMenu opens the gold purchase
            // screen.
            GetComponent<MainMenu>().clickMenuSound.Play();
            callInApp();
        }
    }

    public void BuyShipForRealMoney(string shipName) {

        // There is no gold check or charge here. Any name is spawned, but only the five roster
        // names set an unlock flag.
        TrenutniBrod = shipName;
        InstantiateShip(TrenutniBrod);

        if (TrenutniBrod == "Greek_Scout") {
            IsGreekScoutlUnlocked = true;
        }
        else if (TrenutniBrod == "Chinese_Junk") {
            IsChineseJunkUnlocked = true;
        }
        else if (TrenutniBrod == "Nina") {
            IsNinaUnlocked = true;
        }
        else if (TrenutniBrod == "Hms_Surprise") {
            IsHMSSurpriseUnlocked = true;
        }
        else if (TrenutniBrod == "Black_Pearl") {
            IsBlackPearlUnlocked = true;
        }
        setupLockedAndUnlockedShipsList();

        MainMenuShip mms = TrenutniBrodGO.GetComponent<MainMenuShip>();

        // Writes the new ship's maximum speed, turn speed and health, plus its long-range and
        // left/right short-range gun counts, under these keys, so the ship is stored at its
        // limits.
        SecurePlayerPrefs.SetFloat("SpeedUpgrade", mms.MaxSpeed);
        SecurePlayerPrefs.SetFloat("RotationSpeedUpgrade", mms.MaxRotSpeed);
        SecurePlayerPrefs.SetFloat("HealthUpgrade", mms.MaxHealth);

        SecurePlayerPrefs.SetInt("NumbLongRangeGuns", mms.MaxNumbLongRangeGuns);
        SecurePlayerPrefs.SetInt("NumbLeftShortRangeGuns", mms.LeftShortRangeGuns.Length);
        SecurePlayerPrefs.SetInt("NumbRightShortRangeGuns", mms.RightShortRangeGuns.Length);

        PurchaseComplited();
        GetComponent<MainMenu>().ClickBackButton();
        updateButtons();
    }

    private void callInApp() {
        GetComponent<MainMenu>().CallBuyGold();
    }

    private void setupLockedAndUnlockedShipsList() {
        // Both indices reset. unlockedShipsIndex is then incremented once per unlocked ship, so it
        // ends on the last entry of UnlockedShips.
        lockedShipsIndex = 0;
        unlockedShipsIndex = 0;
        lockedShips = new List<string>();
        UnlockedShips = new List<string>();
        // Etruscan is always owned and always first.
        UnlockedShips.Add("Etruscan");

        if (IsGreekScoutlUnlocked) {
            UnlockedShips.Add("Greek_Scout");
            unlockedShipsIndex++;
        }
        else {
            lockedShips.Add("Greek_Scout");
        }
        if (IsChineseJunkUnlocked) {
            UnlockedShips.Add("Chinese_Junk");
            unlockedShipsIndex++;
        }
        else {
            lockedShips.Add("Chinese_Junk");
        }
        if (IsNinaUnlocked) {
            UnlockedShips.Add("Nina");
            unlockedShipsIndex++;
        }
        else {
            lockedShips.Add("Nina");
        }
        if (IsHMSSurpriseUnlocked) {
            UnlockedShips.Add("Hms_Surprise");
            unlockedShipsIndex++;
        }
        else {
            lockedShips.Add("Hms_Surprise");
        }
        if (IsBlackPearlUnlocked) {
            UnlockedShips.Add("Black_Pearl");
            unlockedShipsIndex++;
        }
        else {
            lockedShips.Add("Black_Pearl");
        }
        // Disables the shop button once nothing is left to buy; this method never turns it back
        // on.
        if (lockedShips.Count < 1) {
            ShopShips.interactable = false;
        }
    }
}
