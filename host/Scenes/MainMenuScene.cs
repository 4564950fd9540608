// The MainMenu scene: the menu canvas with its scripts, panels and wired controls, the Menu<Ship> prefabs, waypoints, camera, water and sounds.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class MainMenuScene
{
    /// <summary>
    /// Must keep the order of the stats rows: row s describes ships[s], and the menu prefab is
    /// "Menu" + ships[s].
    /// </summary>
    private static readonly string[] ships = { "Etruscan", "Greek_Scout", "Chinese_Junk", "Nina", "Hms_Surprise", "Black_Pearl" };
    // Per ship: price, max speed (km/h), max turn rate (deg/s), max health, long-range guns, short-range guns (both sides).
    private static readonly int[,] stats =
    {
        { 0, 30, 10, 200, 4, 8 }, { 5000, 32, 11, 220, 4, 8 }, { 10000, 34, 12, 240, 5, 10 },
        { 20000, 36, 13, 260, 6, 12 }, { 40000, 38, 14, 280, 8, 16 }, { 80000, 40, 15, 300, 10, 20 }
    };

    public static void Build()
    {
        shipPrefabs();
        GameObject points = global::Build.Object("MainMenuWayPoints");
        // Four waypoints form a 200-unit square starting at the origin.
        Vector3[] at = { Vector3.zero, new Vector3(0, 0, 200), new Vector3(200, 0, 200), new Vector3(200, 0, 0) };
        for (int i = 0; i < at.Length; i++)
            global::Build.Object("WayPoint" + i, points.transform).transform.position = at[i];

        GameObject cam = global::Build.Object("Main Camera", null, typeof(Camera));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 12, -30);
        global::Build.Sound(cam, 0.1f);
        cam.AddComponent<OceanSound>();
        GameObject ambient = global::Build.Object("Ambient");
        global::Build.Sound(ambient, 0.5f);
        // The ambient object gets two sources, at volume 0.5 and 0.3, and a fade-in script.
        global::Build.Sound(ambient, 0.3f);
        ambient.AddComponent<SoundAmbientFadeIn>();
        GameObject water = global::Build.Object("Water", null, typeof(UnityStandardAssets.Water.Water), typeof(MeshRenderer));
        water.layer = Maps.WaterLayer;
        GameObject sounds = global::Build.Object("MenuSounds");

        GameObject canvas = global::Build.Canvas("Canvas");
        Transform c = canvas.transform;
        MainMenu menu = canvas.AddComponent<MainMenu>();
        ShipStats shipStats = canvas.AddComponent<ShipStats>();
        BuyGuns buyGuns = canvas.AddComponent<BuyGuns>();
        InAppPurchase iap = canvas.AddComponent<InAppPurchase>();
        VersionControl version = canvas.AddComponent<VersionControl>();
        BattleMap battleMap = canvas.AddComponent<BattleMap>();
        PlayerStats player = canvas.AddComponent<PlayerStats>();
        Settings settings = canvas.AddComponent<Settings>();

        version.url = "file://" + AppContext.BaseDirectory + "updates/WorldOfPirateShipsVersion.txt";
        battleMap.Maps = Maps.Build();
        battleMap.WaterGO = water;
        menu.clickMenuSound = global::Build.Sound(global::Build.Object("ClickSound", sounds.transform));
        menu.clickBuySound = global::Build.Sound(global::Build.Object("BuySound", sounds.transform));
        menu.GraphicsSellectedColor = new Color(1f, 0.75f, 0.2f);

        // Always on screen: the player's name, level and gold, the current ship's name and the store's info line.
        Transform info = global::Build.Ui(c, "PlayerInfo").transform;
        player.ImeInput = global::Build.Ui(info, "Name").AddComponent<InputField>();
        player.ImeInput.textComponent = text(player.ImeInput, "Text");
        // The name is applied on end-of-edit, which is what Game.Type fires after setting the
        // text.
        player.ImeInput.onEndEdit.AddListener(player.ClikName);
        player.NivoTxt = text(info, "Level");
        player.ZlatoTxt = text(info, "Gold");
        shipStats.MyShipName = text(info, "MyShipName");
        iap.InfoText = text(c, "Info");
        iap.InfoText.gameObject.SetActive(false);

        // Only the menu, ship-stats and guns-stats panels start active; every other panel is built
        // inactive.
        menu.MenuAnimator = panel(c, "MenuPanel", true);
        button(menu.MenuAnimator, "Battle", menu.ClickBattle);
        button(menu.MenuAnimator, "Shop", menu.ClickShop);
        button(menu.MenuAnimator, "Settings", menu.ClickSettings);
        button(menu.MenuAnimator, "Quit", menu.ClickQuit);

        // The current ship's stats and guns; their buttons open the upgrade panels.
        menu.ShipStatsAnimator = panel(c, "ShipStatsPanel", true);
        shipStats.ShipStatsButtons = global::Build.Ui(menu.ShipStatsAnimator.transform, "ShipStatsButtons").transform;
        foreach (string stat in new[] { "Speed", "RotationSpeed", "Health" })
            statButton(shipStats.ShipStatsButtons, stat, "ShipStats", menu.ClickShipStats);
        menu.GunsStatsAnimator = panel(c, "GunsStatsPanel", true);
        shipStats.GunStatsButtons = global::Build.Ui(menu.GunsStatsAnimator.transform, "GunStatsButtons").transform;
        menu.LongRangeButton = statButton(shipStats.GunStatsButtons, "LongLarange", "LongRange", menu.ClickLongRangeGuns);
        menu.ShortRangeButton = statButton(shipStats.GunStatsButtons, "ShortRange", "ShortRange", menu.ClickShortRangeGuns);

        // Upgrades: rates of fire are reload seconds stored negative, so that a higher value is better.
        menu.ShipUpgradesAnimator = panel(c, "ShipUpgradesPanel", false);
        // Steps fit the ten upgrade fields or fewer: speed 20→30 by 2 is 5 steps, and health
        // 100→200 by 20 is 5. The lowest values match the first battle ship (20 km/h, 5, 100).
        shipStats.CurrentSpeed = upgrade(menu.ShipUpgradesAnimator, "Speed", "SpeedUpgrade", 100, 2, 20, 30);
        shipStats.CurrentRotSpeed = upgrade(menu.ShipUpgradesAnimator, "RotationSpeed", "RotationSpeedUpgrade", 100, 1, 5, 10);
        shipStats.CurrentHealth = upgrade(menu.ShipUpgradesAnimator, "Health", "HealthUpgrade", 150, 20, 100, 200);
        menu.LongRangeUpgradesAnimator = panel(c, "LongRangeUpgradesPanel", false);
        upgrade(menu.LongRangeUpgradesAnimator, "Damage", "LongRangeDamage", 200, 1, 20, 30);
        upgrade(menu.LongRangeUpgradesAnimator, "Range", "LongRangeRange", 200, 10, 150, 250);
        // Reload goes from 7 s to 5 s in steps of 0.2, stored as −7 to −5: (−5 − −7)/0.2 = 10
        // steps.
        upgrade(menu.LongRangeUpgradesAnimator, "RateOfFire", "LongRangeRof", 250, 0.2f, -7, -5);
        menu.ShortRangeUpgradesAnimator = panel(c, "ShortRangeUpgradesPanel", false);
        upgrade(menu.ShortRangeUpgradesAnimator, "Damage", "ShortRangeDamage", 150, 1, 10, 20);
        upgrade(menu.ShortRangeUpgradesAnimator, "Range", "ShortRangeRange", 150, 5, 50, 100);
        // Short-range reload goes from 4 s to 2 s, stored as −4 to −2, also 10 steps of 0.2.
        upgrade(menu.ShortRangeUpgradesAnimator, "RateOfFire", "ShortRangeRof", 200, 0.2f, -4, -2);

        menu.BackButtonAnimator = panel(c, "BackPanel", false);
        button(menu.BackButtonAnimator, "Back", menu.ClickBackButton);

        menu.SettingsAnimator = panel(c, "SettingsPanel", false);
        button(menu.SettingsAnimator, "Graphics", menu.ClickSettingsGraphics);
        button(menu.SettingsAnimator, "Credits", menu.ClickSettingsCredits);
        button(menu.SettingsAnimator, "GameButtons", menu.ClickGameButtons);
        settings.AimSensitivity = slider(menu.SettingsAnimator, "AimSensitivity", 0.2f, 3f);
        settings.AimSensitivity.onValueChanged.AddListener(settings.AimSensitivityChange);
        // Sliding calls AimSensitivityChange through onValueChanged while the value moves.
        // OnAimSensitivityChange runs only on release, which Game.Slide triggers through Released.
        Game.Released[settings.AimSensitivity] = settings.OnAimSensitivityChange;
        settings.Menu = menu.MenuAnimator.gameObject;

        menu.SettingsGraphicsAnimator = panel(c, "SettingsGraphicsPanel", false);
        string[] levels = { "Low", "Medium", "High" }, presses = { "Fast", "Medium", "Good" };
        UnityAction[] graphics = { menu.ClickGraphicsFast, menu.ClickGraphicsMedium, menu.ClickGraphicsGood };
        // Each graphics level is a Low, Medium or High object holding a Button, with its clickable
        // named Fast, Medium or Good, in that order.
        for (int i = 0; i < levels.Length; i++)
        {
            GameObject look = global::Build.Path(menu.SettingsGraphicsAnimator.transform, levels[i] + "/Button");
            look.AddComponent<Image>();
            button(look.transform, presses[i], graphics[i]);
        }
        menu.SettingsCreditsAnimator = panel(c, "CreditsPanel", false);
        text(menu.SettingsCreditsAnimator, "Text", "WORLD OF PIRATE SHIPS");

        // The battle buttons, placed and sized here and read back by BattleButtons in battle.
        menu.GameButtonsAnimator = panel(c, "GameButtonsPanel", false);
        settings.GameButtons = menu.GameButtonsAnimator.gameObject;
        settings.SliderSize = slider(menu.GameButtonsAnimator, "ButtonSize", 0.5f, 1.5f);
        DragButtons[] drags = new DragButtons[4];
        // Same names and order as the battle canvas buttons, so each placed button lines up with
        // its battle counterpart.
        string[] dragNames = { "ButtonLongRange", "LongRangBtn", "ShortRangeLeftBtn", "ShortRangeRightBtn" };
        for (int i = 0; i < drags.Length; i++)
        {
            GameObject drag = global::Build.Ui(menu.GameButtonsAnimator.transform, dragNames[i], 100, 100);
            drag.AddComponent<Image>();
            drags[i] = drag.AddComponent<DragButtons>();
            // Every drag button resizes as the size slider moves, and all four get EndChangeSize
            // when it is released.
            settings.SliderSize.onValueChanged.AddListener(drags[i].ChangeSize);
        }
        Game.Released[settings.SliderSize] = () => { foreach (DragButtons d in drags) d.EndChangeSize(); };

        menu.ShopAnimator = panel(c, "ShopPanel", false);
        shipStats.ShopShips = button(menu.ShopAnimator, "Ships", menu.ClickShopShips);
        button(menu.ShopAnimator, "Guns", menu.ClickShopGuns);
        button(menu.ShopAnimator, "BuyGold", menu.CallBuyGold);

        menu.ShopShipAnimator = panel(c, "ShopShipPanel", false);
        shipStats.ShipName = text(menu.ShopShipAnimator, "ShipName");
        // Each shop button holds its own Price text, which the shop scripts are given rather than
        // the button.
        shipStats.ShipsPrice = text(button(menu.ShopShipAnimator, "Buy", shipStats.ClickBuyShip), "Price");
        iap.ShipsPriceTxt = text(button(menu.ShopShipAnimator, "BuyForMoney", iap.ClickBuyShipForRealMoney), "Price");

        menu.ShopGunsAnimator = panel(c, "ShopGunsPanel", false);
        // Gun prices are 500 for long range and 300 for short range. Each shop row gets the same
        // fields as an upgrade, clicked by its own Buy name.
        buyGuns.LongRangePrice = 500;
        buyGuns.ShortRangePrice = 300;
        buyGuns.ShopLongRange = fields(global::Build.Ui(menu.ShopGunsAnimator.transform, "LongRangeGuns").transform, "BuyLongRange", buyGuns.ClickBuyLongRange);
        buyGuns.ShopSRLeft = fields(global::Build.Ui(menu.ShopGunsAnimator.transform, "LeftGuns").transform, "BuyLeftGuns", buyGuns.ClickBuySrLeft);
        buyGuns.ShopSRRight = fields(global::Build.Ui(menu.ShopGunsAnimator.transform, "RightGuns").transform, "BuyRightGuns", buyGuns.ClickBuySrRight);

        menu.BuyGoldAnimator = panel(c, "BuyGoldPanel", false);
        iap.SmallGoldBag = text(button(menu.BuyGoldAnimator, "SmallGold", iap.ClickBuySmallGoldBag), "Price");
        iap.MediumGoldBag = text(button(menu.BuyGoldAnimator, "MediumGold", iap.ClickBuyMedumGoldBag), "Price");
        iap.LargeGoldBag = text(button(menu.BuyGoldAnimator, "LargeGold", iap.ClickBuyLargeGoldBag), "Price");

        menu.LockedShipStatsAnimator = panel(c, "LockedShipStatsPanel", false);
        shipStats.MaxSpeed = text(menu.LockedShipStatsAnimator, "MaxSpeed");
        shipStats.MaxRotationsSpeed = text(menu.LockedShipStatsAnimator, "MaxRotationSpeed");
        shipStats.MaxHealth = text(menu.LockedShipStatsAnimator, "MaxHealth");
        menu.LockedGunsStatsAnimator = panel(c, "LockedGunsStatsPanel", false);
        shipStats.MaxLongRangeGuns = text(menu.LockedGunsStatsAnimator, "MaxLongRangeGuns");
        shipStats.MaxShortRangeGuns = text(menu.LockedGunsStatsAnimator, "MaxShortRangeGuns");

        menu.NavigationLockedShipsAnimator = panel(c, "NavigationLockedPanel", false);
        button(menu.NavigationLockedShipsAnimator, "Next", shipStats.ClickNextLockedShip);
        button(menu.NavigationLockedShipsAnimator, "Previous", shipStats.ClickPreviousLockedShip);
        menu.NavigationUnlockedShipsAnimator = panel(c, "NavigationUnlockedPanel", false);
        button(menu.NavigationUnlockedShipsAnimator, "Next", shipStats.ClickNextUnlockedShip);
        button(menu.NavigationUnlockedShipsAnimator, "Previous", shipStats.ClickPreviousUnlockedShip);

        menu.BonusVideoAnimator = panel(c, "BonusVideoPanel", false);
        // Nine inactive children named 0 to 8 go under the bonus video panel.
        for (int i = 0; i < 9; i++)
            global::Build.Ui(menu.BonusVideoAnimator.transform, i.ToString()).SetActive(false);
        menu.BonusText = text(menu.BonusVideoAnimator, "BonusText", "WATCH A VIDEO FOR A BONUS");
        button(menu.BonusVideoAnimator, "WatchVideo", menu.ClickBonusVideo);
        button(menu.BonusVideoAnimator, "BonusBattle", menu.ClickBonusBattle);

        menu.UpdateAnimator = panel(c, "UpdatePanel", false);
        text(menu.UpdateAnimator, "Text", "A NEW VERSION IS AVAILABLE");
        button(menu.UpdateAnimator, "Update", menu.ClickUpdate);
    }

    private static void shipPrefabs()
    {
        for (int s = 0; s < ships.Length; s++)
        {
            GameObject ship = Engine.Prefab("Menu" + ships[s]);
            MainMenuShip m = ship.AddComponent<MainMenuShip>();
            m.ShipPrice = stats[s, 0];
            m.MaxSpeed = stats[s, 1];
            m.MaxRotSpeed = stats[s, 2];
            m.MaxHealth = stats[s, 3];
            m.MaxNumbLongRangeGuns = stats[s, 4];
            m.MaxNumbShortRangeGuns = stats[s, 5];
            // Every menu ship shares the same aim limits: 60 yaw, 30 up, 10 down.
            m.MaxRotY = 60;
            m.MaxPosRotX = 30;
            m.MaxNegRotX = -10;
            m.CameraPivot = child(ship.transform, "CameraPivot", new Vector3(0, 8, 0));
            m.PlaceForCamera = child(m.CameraPivot, "PlaceForCamera", new Vector3(0, 6, -35));
            m.DirectionForward = child(ship.transform, "DirectionForward", new Vector3(0, 0, 30));
            m.LongRangeGuns = guns(ship.transform, "LongRangeGun", stats[s, 4], 0);
            // The short-range count is split evenly per side: 8 gives 4 left and 4 right, and an
            // odd count would drop one.
            m.LeftShortRangeGuns = guns(ship.transform, "LeftShortRangeGun", stats[s, 5] / 2, -3);
            m.RightShortRangeGuns = guns(ship.transform, "RightShortRangeGun", stats[s, 5] / 2, 3);
        }
    }

    private static Transform child(Transform parent, string name, Vector3 local)
    {
        Transform t = global::Build.Object(name, parent).transform;
        t.localPosition = local;
        return t;
    }

    private static GameObject[] guns(Transform ship, string name, int count, float x)
    {
        GameObject[] list = new GameObject[count];
        for (int i = 0; i < count; i++)
            list[i] = child(ship, name + i, new Vector3(x, 2, i * 3 - count)).gameObject;
        return list;
    }

    private static Animator panel(Transform canvas, string name, bool active)
    {
        return global::Build.Panel(canvas, name, active);
    }

    private static Button button(Component parent, string name, UnityAction click)
    {
        return global::Build.Button(parent.transform, name, click);
    }

    private static Text text(Component parent, string name, string value = "")
    {
        return global::Build.Text(parent.transform, name, value);
    }

    private static Slider slider(Component parent, string name, float min, float max)
    {
        Slider s = global::Build.Ui(parent.transform, name).AddComponent<Slider>();
        s.minValue = min;
        s.maxValue = max;
        // A start value of 1 lies inside both slider ranges used here (0.2–3 and 0.5–1.5).
        s.value = 1;
        return s;
    }

    // NAME/Button/Text showing a stat; the clickable inside Button is named `press`.
    private static GameObject statButton(Transform parent, string name, string press, UnityAction click)
    {
        // Build.Path creates name/Button. The shown Text and the clickable named `press` both sit
        // inside that Button.
        GameObject look = global::Build.Path(parent, name + "/Button");
        look.AddComponent<Image>();
        text(look.transform, "Text");
        return button(look.transform, press, click).gameObject;
    }

    // The rows an Upgrade or a gun shop shows: ten full and ten empty fields, the step, the cost button (clicked as `press`), Max and Value.
    private static Transform fields(Transform t, string press, UnityAction click)
    {
        // Twenty inactive field objects are made, 0 to 9 under UpgradeFieldsFull and 0 to 9 under
        // UpgradeFieldsEmty.
        foreach (string row in new[] { "UpgradeFieldsFull", "UpgradeFieldsEmty" })
        {
            for (int i = 0; i < 10; i++)
                global::Build.Path(t, row + "/" + i).SetActive(false);
        }
        text(t, "UpgradeAmount", "1");
        GameObject look = global::Build.Ui(t, "Button");
        look.AddComponent<Image>();
        text(look.transform, "UpgradeCost");
        button(look.transform, press, click);
        text(t, "Max", "MAX");
        return t;
    }

    private static Upgrade upgrade(Component panel, string name, string key, int cost, float step, float min, float max)
    {
        GameObject go = global::Build.Ui(panel.transform, name);
        Upgrade u = go.AddComponent<Upgrade>();
        u.Key = key;
        u.UpgradeCost = cost;
        u.UpgradeAmount = step;
        u.MinValue = min;
        u.MaxValue = max;
        // The upgrade's clickable is named after its key (for example SpeedUpgrade), so a typed
        // press names the key. Both damage rows would otherwise share "Damage".
        fields(go.transform, key, u.ClickUpgrade);
        text(go.transform, "Value");
        return u;
    }
}
