// The MainMenu scene, driven by the host's commands.
using System;
using System.IO;
using System.Linq;
using OnePF;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MainMenuTests
{
    /// <summary>
    /// Hands each command string to Game.Command in the given order; the tests below pass "press",
    /// "wait", "slide", "drag" and "type" commands, and put waits after presses that start a panel
    /// change.
    /// </summary>
    internal static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Game.Command(command);
    }

    /// <summary>
    /// Keeps the one screen line that starts with "Canvas/" + path + ": " and returns the text
    /// after the first ": ". For example, "Canvas/PlayerInfo/Gold: 50" with path "PlayerInfo/Gold"
    /// gives "50". It returns null when no line matches and throws when more than one does.
    /// </summary>
    internal static string Screen(string path)
    {
        return Game.Screen().Where(s => s.StartsWith("Canvas/" + path + ": ")).Select(s => s.Substring(s.IndexOf(": ") + 2)).SingleOrDefault();
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this is true only while the named object is
    /// active in the hierarchy.
    /// </summary>
    internal static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Returns the first active component of type T that Unity finds, or null when there is none.
    /// </summary>
    internal static T One<T>() where T : Component
    {
        return Object.FindObjectOfType<T>();
    }

    [Fact]
    public void MenuStartsWithTheShipSailingTheWaypointsUnderTheCamera()
    {
        Game.Start("MainMenu", 3);
        // TrenutniBrodGO is the spawned menu ship, and the camera must be parented to its
        // PlaceForCamera.
        MainMenuShip ship = One<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>();
        Assert.Equal("MenuEtruscan(Clone)", ship.name);
        Assert.Same(ship.PlaceForCamera, Camera.main.transform.parent);
        Assert.Equal("Map_", One<BattleMap>().CurrentMap.name.Substring(0, 4));
        Assert.Same(One<BattleMap>().Maps[One<BattleMap>().MapsIndex].WaterMaterial, GameObject.Find("Water").GetComponent<Renderer>().sharedMaterial);
        // Each expected value pairs with the path at the same position, so this checks the
        // defaults of a fresh profile: no name yet, level 1, zero gold and the Etruscan's stats.
        Assert.Equal(new[] { "TAP TO ENTER YOUR NAME", "1", "0", "Etruscan", "20 Km/h", "4", "8" }, new[] { "PlayerInfo/Name/Text", "PlayerInfo/Level",
            "PlayerInfo/Gold", "PlayerInfo/MyShipName", "ShipStatsPanel/ShipStatsButtons/Speed/Button/Text",
            "GunsStatsPanel/GunStatsButtons/LongLarange/Button/Text", "GunsStatsPanel/GunStatsButtons/ShortRange/Button/Text" }.Select(Screen));
        Assert.True(VersionControl.IS_INTERNET_OK);
        Assert.InRange(GameObject.Find("Ambient").GetComponent<AudioSource>().volume, 0.1f, 0.4f);
        Assert.InRange(Camera.main.GetComponent<AudioSource>().volume, 0.08f, 0.095f);
        // After running the scene, the ship must have advanced to waypoint index 2 and the ambient
        // volume must have risen from its starting range to 0.5, checked to two decimals.
        Game.Run(40);
        Assert.Equal(2, ship.WayPointsIndex);
        Assert.Equal(0.5f, GameObject.Find("Ambient").GetComponent<AudioSource>().volume, 2);
        // A canceled swipe in the middle of the screen must be absorbed without logging any engine
        // error.
        Input.QueueSwipe(640, 300, 900, 300, TouchPhase.Canceled);
        Game.Run(1);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EnteredNameIsStoredUpperCasedAndShown()
    {
        // Points PlayerPrefs at a per-process temp file so the typed name survives the second
        // Game.Start; the finally block deletes the file and resets the path even when an assert
        // fails.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "wops-prefs-" + Environment.ProcessId);
        try
        {
            Game.Start("MainMenu");
            // Lowercase input must come back upper-cased, both in PlayerStats.IME and on screen.
            Run("type Name captain jack");
            Assert.Equal("CAPTAIN JACK", PlayerStats.IME);
            Assert.Equal("CAPTAIN JACK", Screen("PlayerInfo/Name/Text"));
            // Starting the scene again must show the same name, read back from the prefs file.
            Game.Start("MainMenu");
            Assert.Equal("CAPTAIN JACK", Screen("PlayerInfo/Name/Text"));
        }
        finally
        {
            File.Delete(PlayerPrefs.FilePath);
            PlayerPrefs.FilePath = null;
        }
        // The stored name must also reach the player's ship stats in BattleMap.
        UnityEngine.SceneManagement.SceneManager.LoadScene("BattleMap");
        Game.Run(4);
        Assert.Equal("CAPTAIN JACK", PhotonController.MY_SHIP.GetComponent<ShipGameStats>().Name);
        // An empty name makes BattleMap show a generated "GUEST_" name followed by exactly six
        // digits.
        PlayerPrefs.SetString("IME", "");
        UnityEngine.SceneManagement.SceneManager.LoadScene("BattleMap");
        Game.Run(0.02f);
        Assert.Matches("^GUEST_[0-9]{6}$", GameObject.Find("MyName").GetComponent<Text>().text);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UpgradeRaisesTheValueForGoldAndTooLittleGoldOpensTheGoldStore()
    {
        Game.Start("MainMenu", 3);
        PlayerStats.ZLATO = 150;
        // With 150 gold, one speed upgrade costs 100: gold drops to 50, the level rises from 1 to
        // 2 and speed goes from 20 to 22.
        Run("press ShipStats", "wait 2", "press SpeedUpgrade");
        Assert.Equal(22f, SecurePlayerPrefs.GetFloat("SpeedUpgrade", 0));
        // After one upgrade, the next speed upgrade and the rotation speed upgrade both cost 110,
        // so the price rises for every upgrade row and not only the one bought.
        Assert.Equal(new[] { "50", "2", "22", "110", "110" }, new[] { "PlayerInfo/Gold", "PlayerInfo/Level", "ShipUpgradesPanel/Speed/Value",
            "ShipUpgradesPanel/Speed/Button/UpgradeCost", "ShipUpgradesPanel/RotationSpeed/Button/UpgradeCost" }.Select(Screen));
        // Exactly one child of the speed row's UpgradeFieldsFull is active, one for each upgrade
        // bought.
        Assert.Equal(1, GameObject.Find("Canvas/ShipUpgradesPanel/Speed/UpgradeFieldsFull").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // 50 gold is below the 110 price, so gold stays unchanged and the gold store opens.
        Run("press SpeedUpgrade", "wait 1");
        Assert.Equal(50, PlayerStats.ZLATO);
        Assert.True(Shown("BuyGoldPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GunsAreBoughtForPriceTimesCountUpToTheShipsMaximum()
    {
        Game.Start("MainMenu", 3);
        PlayerStats.ZLATO = 2600;
        // 2600 gold buys long-range guns for 1000, leaving 1600 with three guns, and the next
        // purchase is priced at 1500.
        Run("press Shop", "wait 2", "press Guns", "wait 2", "press BuyLongRange");
        Assert.Equal(3, One<BuyGuns>().NumbLongRangeGuns);
        Assert.Equal(new[] { "1600", "1500" }, new[] { "PlayerInfo/Gold", "ShopGunsPanel/LongRangeGuns/Button/UpgradeCost" }.Select(Screen));
        // 1600 covers the 1500 price, so this purchase reaches the ship's maximum: the row shows
        // "MAX" and its buy button is deactivated.
        Run("press BuyLongRange");
        Assert.Equal("MAX", Screen("ShopGunsPanel/LongRangeGuns/Max"));
        Assert.False(Shown("Canvas/ShopGunsPanel/LongRangeGuns/Button"));
        // Only 100 gold is left, so the left-gun count stays at 3 and the gold store opens.
        Run("press BuyLeftGuns", "wait 1");
        Assert.Equal(3, One<BuyGuns>().NumbLeftShortRangeGuns);
        Assert.True(Shown("BuyGoldPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShipShopCyclesLockedShipsBuysOneAndTheMenuSwitchesUnlockedShips()
    {
        Game.Start("MainMenu", 3);
        PlayerStats.ZLATO = 6000;
        Run("press Shop", "wait 2", "press Ships", "wait 2.1");
        // The ship shop opens on Greek Scout at 5000. Shop names use spaces, while ShipStats
        // stores the same ship with underscores.
        Assert.Equal(new[] { "Greek Scout", "5000", "MAX <b><color=navy>32</color></b> Km/h" },
            new[] { "ShopShipPanel/ShipName", "ShopShipPanel/Buy/Price", "LockedShipStatsPanel/MaxSpeed" }.Select(Screen));
        // Two presses of Previous from the first locked ship wrap around to Hms Surprise, and two
        // presses of Next later return to Greek Scout.
        Run("press Previous", "press Previous");
        Assert.Equal("Hms Surprise", Screen("ShopShipPanel/ShipName"));
        Run("press Next", "press Next", "press Buy", "wait 2.1");
        ShipStats shipStats = One<ShipStats>();
        Assert.True(shipStats.IsGreekScoutlUnlocked);
        // 6000 − 5000 leaves 1000 gold, and the purchase makes the bought ship current and returns
        // to the menu.
        Assert.Equal(new[] { "1000", "Greek Scout" }, new[] { "PlayerInfo/Gold", "PlayerInfo/MyShipName" }.Select(Screen));
        Assert.True(Shown("MenuPanel"));
        // On the menu, Next and Previous cycle only through the unlocked ships. Previous also
        // respawns the menu model for the newly selected ship.
        Run("press Next");
        Assert.Equal("Etruscan", shipStats.TrenutniBrod);
        Run("press Previous");
        Assert.Equal("Greek_Scout", shipStats.TrenutniBrod);
        Assert.Equal("MenuGreek_Scout(Clone)", shipStats.TrenutniBrodGO.name);
        // The shop now opens on a ship that 1000 gold cannot pay for, so Buy opens the gold store.
        Run("press Shop", "wait 2", "press Ships", "wait 2.1", "press Buy", "wait 1");
        Assert.True(Shown("BuyGoldPanel"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StorePurchasesFailUnpaidAndOwnedSkusUnlockShipsOrAddGold()
    {
        Game.Start("MainMenu", 0);
        // A SKU already owned at startup unlocks Black Pearl, selects it and stores its speed of
        // 40, with the camera moved onto the new model.
        OpenIAB.MarkOwned("black_pearl");
        Game.Run(3);
        Assert.Equal((true, "Black_Pearl", 40f), (One<ShipStats>().IsBlackPearlUnlocked, One<ShipStats>().TrenutniBrod, SecurePlayerPrefs.GetFloat("SpeedUpgrade", 0)));
        Assert.Same(One<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().PlaceForCamera, Camera.main.transform.parent);
        Assert.Empty(Engine.Errors);
        Game.Start("MainMenu", 3);
        Run("press Shop", "wait 2", "press BuyGold", "wait 1");
        Assert.Equal("$0.99", Screen("BuyGoldPanel/SmallGold/Price"));
        // An unowned SKU makes the store purchase fail and shows the failure message.
        Run("press MediumGold");
        Assert.Equal(" PURCHASE FAILED", Screen("Info"));
        OpenIAB.MarkOwned("medium_gold_bag");
        // Of the two presses, only the first pays out; gold goes from 0 to 30000 and the second
        // press fails.
        Run("press MediumGold", "press MediumGold");
        Assert.Equal(30000, PlayerStats.ZLATO);
        Assert.Equal(" PURCHASE FAILED", Screen("Info"));
        OpenIAB.MarkOwned("nina");
        // From Greek Scout, two presses of Next reach Nina, which is sold for money at $2.99.
        Run("press Back", "wait 1.1", "press Ships", "wait 2.1", "press Next", "press Next");
        Assert.Equal("$2.99", Screen("ShopShipPanel/BuyForMoney/Price"));
        Run("press BuyForMoney", "wait 2.1");
        Assert.Equal(" PURCHASE COMPLETED", Screen("Info"));
        Assert.True(One<ShipStats>().IsNinaUnlocked);
        Assert.Equal(new[] { "Nina", "36 Km/h" }, new[] { "PlayerInfo/MyShipName", "ShipStatsPanel/ShipStatsButtons/Speed/Button/Text" }.Select(Screen));
        // Buying Nina also stores its health and gun counts, 260 and six guns on each rack listed,
        // in the secure prefs.
        Assert.Equal((260f, 6, 6), (SecurePlayerPrefs.GetFloat("HealthUpgrade", 0), SecurePlayerPrefs.GetInt("NumbLongRangeGuns", 0), SecurePlayerPrefs.GetInt("NumbLeftShortRangeGuns", 0)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsSaveGraphicsAimAndBattleButtonsAndTheMenuAppliesThem()
    {
        Game.Start("MainMenu", 3);
        // The sensitivity slider applies to the menu ship at once.
        Run("press Settings", "wait 1.6", "slide AimSensitivity 2.5");
        Assert.Equal(2.5f, One<MainMenuShip>().Sensitivity);
        // Fast saves quality level 1, switches the water to Simple mode and marks the Low button
        // with the selected color.
        Run("press Graphics", "wait 2.1", "press Fast");
        Assert.Equal((1, 1), (QualitySettings.GetQualityLevel(), SecurePlayerPrefs.GetInt("Quality", 0)));
        Assert.Equal(UnityStandardAssets.Water.Water.WaterMode.Simple, One<UnityStandardAssets.Water.Water>().waterMode);
        Assert.Equal(One<MainMenu>().GraphicsSellectedColor, GameObject.Find("Canvas/SettingsGraphicsPanel/Low/Button").GetComponent<Image>().color);
        // A button size of 1.5 scales the menu's preview button to 150×150. Dragging it saves the
        // anchored position −340, −160 under the LongRangBtn keys.
        Run("press Back", "wait 2.1", "press Settings", "wait 1.6", "press GameButtons", "wait 1.6", "slide ButtonSize 1.5", "drag LongRangBtn 300 200");
        Assert.Equal(new Vector2(150, 150), ((RectTransform)GameObject.Find("ButtonLongRange").transform).sizeDelta);
        Assert.Equal((1.5f, -340f, -160f), (Settings.BTN_SIZE, SecurePlayerPrefs.GetFloat("LongRangBtnx", 0), SecurePlayerPrefs.GetFloat("LongRangBtny", 0)));
        // Reloading the menu must reapply the saved quality, the sensitivity and the graphics
        // button highlight from the prefs.
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Game.Run(3);
        Assert.Equal((1, 2.5f), (QualitySettings.GetQualityLevel(), One<MainMenuShip>().Sensitivity));
        Assert.Equal(One<MainMenu>().GraphicsSellectedColor, One<MainMenu>().SettingsGraphicsAnimator.transform.FindChild("Low/Button").GetComponent<Image>().color);
        // BattleMap reads the same prefs: it uses Simple water and the saved camera sensitivity,
        // and places the button at the dragged spot at 180×180 for scale 1.5.
        UnityEngine.SceneManagement.SceneManager.LoadScene("BattleMap");
        Game.Run(4);
        Assert.Equal(UnityStandardAssets.Water.Water.WaterMode.Simple, One<UnityStandardAssets.Water.Water>().waterMode);
        Assert.Equal(2.5f, PhotonController.MY_SHIP.GetComponent<MyCamera>().Sensitivity);
        RectTransform button = (RectTransform)GameObject.Find("LongRangBtn").transform;
        Assert.Equal((new Vector2(-340, -160), new Vector2(180, 180)), (button.anchoredPosition, button.sizeDelta));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PanelsMoveInAndBackAndClicksDuringAnimationAreIgnored()
    {
        Game.Start("MainMenu", 3);
        // Each route holds a menu button and the panel it opens, optionally followed by a
        // sub-button on that panel and the sub-panel it opens.
        string[][] routes =
        {
            new[] { "Shop", "ShopPanel" }, new[] { "ShipStats", "ShipUpgradesPanel" }, new[] { "LongRange", "LongRangeUpgradesPanel" },
            new[] { "ShortRange", "ShortRangeUpgradesPanel" }, new[] { "Settings", "SettingsPanel", "Credits", "CreditsPanel" },
            new[] { "Settings", "SettingsPanel", "GameButtons", "GameButtonsPanel" }, new[] { "Shop", "ShopPanel", "Guns", "ShopGunsPanel" }
        };
        foreach (string[] route in routes)
        {
            // Settings is pressed while the first panel is still animating in, so that press must
            // be ignored and only route[1] is shown.
            Run("press " + route[0], "press Settings", "wait 2.1");
            Assert.False(Shown("MenuPanel"));
            Assert.True(Shown(route[1]) && Shown("BackPanel"));
            // The ignored Settings press must not have opened SettingsPanel, unless SettingsPanel
            // is the panel this route opens itself.
            Assert.True(route[1] == "SettingsPanel" || !Shown("SettingsPanel"));
            if (route.Length > 2)
            {
                Run("press " + route[2], "wait 2.1");
                Assert.True(Shown(route[3]) && !Shown(route[1]));
            }
            Run("press Back", "wait 2.1");
            // One Back must return the whole menu, even from a sub-panel, and route.Last() is the
            // deepest panel the route opened.
            Assert.True(Shown("MenuPanel") && Shown("ShipStatsPanel") && !Shown(route.Last()) && !Shown("BackPanel"));
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void VersionCheckOpensTheUpdatePanelOrAsksForTheInternet()
    {
        string file = Path.Combine(Path.GetTempPath(), "wops-version-" + Environment.ProcessId + ".txt");
        File.WriteAllText(file, "1.6");
        Game.Start("MainMenu", 0);
        VersionControl version = One<VersionControl>();
        string good = version.url;
        version.url = "file://" + file;
        Game.Run(1);
        File.Delete(file);
        Assert.True(Shown("UpdatePanel"));
        // Console output is captured because the Update button's opened URL is checked from what
        // gets printed; the console is restored before the assert.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Run("press Update");
        Console.SetOut(console);
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", output.ToString());

        Game.Start("MainMenu", 0);
        // With the flag cleared and the URL pointing at the deleted file, Battle must show the
        // internet warning.
        VersionControl.IS_INTERNET_OK = false;
        One<VersionControl>().url = "file://" + file;
        Run("wait 1", "press Battle");
        Assert.Equal(" PLEASE CHECK YOUR INTERNET CONNECTION", Screen("Info"));
        // With the real URL restored, Battle repeats the check, which sets the flag again, and the
        // scene stays MainMenu after this press.
        One<VersionControl>().url = good;
        Run("press Battle");
        Assert.True(VersionControl.IS_INTERNET_OK);
        Assert.Equal("MainMenu", Engine.CurrentScene);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BattleLoadsTheTutorialFirstThenOffersTheBonusVideoBeforeTheBattle()
    {
        Game.Start("MainMenu", 3);
        // Until the Tutorial pref is set, Battle loads the tutorial instead of a battle.
        Run("press Battle");
        Assert.Equal("Tutorial", Engine.CurrentScene);

        Game.Start("MainMenu", 3);
        PlayerPrefs.SetInt("Tutorial", 1);
        Run("press Battle", "wait 2.1");
        Assert.True(Shown("BonusVideoPanel"));
        // Each ad result sets its own bonus text: skipped, failed, and then finished.
        Advertisement.NextResult = ShowResult.Skipped;
        Run("press WatchVideo");
        Assert.Equal("THE AD WAS SKIPPED\nBEFORE REACHING THE END.", Screen("BonusVideoPanel/BonusText"));
        Advertisement.NextResult = ShowResult.Failed;
        Run("press WatchVideo");
        Assert.Equal("THE AD FAILED TO BE SHOWN.", Screen("BonusVideoPanel/BonusText"));
        Advertisement.NextResult = ShowResult.Finished;
        Run("press WatchVideo");
        // The default of 100 lies outside 0–8, so passing the range check shows that a bonus index
        // was stored.
        int bonus = SecurePlayerPrefs.GetInt("Bonus", 100);
        Assert.InRange(bonus, 0, 8);
        // Exactly one single-character child of the bonus panel is active, and its name is the
        // bonus index.
        Assert.Equal(new[] { bonus.ToString() }, One<MainMenu>().BonusVideoAnimator.transform.Cast<Transform>()
            .Where(t => t.name.Length == 1 && t.gameObject.activeSelf).Select(t => t.name));
        // The labels follow the bonus index; DAMAGE, RANGE and RATE OF FIRE appear twice, once at
        // 3–5 and once at 6–8.
        Assert.EndsWith(new[] { "SPEED", "ROTATION SPEED", "ARMOR", "DAMAGE", "RANGE", "RATE OF FIRE", "DAMAGE", "RANGE", "RATE OF FIRE" }[bonus], Screen("BonusVideoPanel/BonusText"));
        Assert.Empty(Engine.Errors);
        Run("press BonusBattle");
        Assert.Equal("BattleMap", Engine.CurrentScene);

        Game.Start("MainMenu", 3);
        PlayerPrefs.SetInt("Tutorial", 1);
        // When no ad is ready, Battle skips the bonus panel and loads BattleMap directly.
        Advertisement.Ready = false;
        Run("press Battle");
        Assert.Equal("BattleMap", Engine.CurrentScene);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Game.Start("MainMenu");
        Run("press Quit");
        // Quit only raises the engine's quit request, which this test observes.
        Assert.True(Engine.QuitRequested);
    }
}
