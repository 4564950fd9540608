// The menu's rules: SecurePlayerPrefs with Crypt, upgrade prices, ShipStats' locked and unlocked ship lists.
using System.Linq;
using UnityEngine;
using Xunit;
using static MainMenuTests;

public class MenuRuleTests
{
    [Fact]
    public void SecurePrefsRoundTripAndReadTamperedOrForeignValuesAsZero()
    {
        Engine.Reset();
        // Values are written through SecurePlayerPrefs and read back with the same types; missing
        // keys return the given defaults.
        SecurePlayerPrefs.SetString("IME", "JACK SPARROW");
        SecurePlayerPrefs.SetInt("ZLATO", 12345);
        SecurePlayerPrefs.SetFloat("LongRangeRof", -6.8f);
        Assert.Equal(("JACK SPARROW", 12345, -6.8f), (SecurePlayerPrefs.GetString("IME", ""), SecurePlayerPrefs.GetInt("ZLATO", 0), SecurePlayerPrefs.GetFloat("LongRangeRof", 0)));
        Assert.Equal(("none", 7, 1.5f), (SecurePlayerPrefs.GetString("Missing", "none"), SecurePlayerPrefs.GetInt("Missing", 7), SecurePlayerPrefs.GetFloat("Missing", 1.5f)));
        // The stored entry sits under the MD5 of the key, and the plain number must not appear in
        // it.
        Assert.DoesNotContain("12345", PlayerPrefs.GetString(Crypt.GenerateMD5("ZLATO")));

        string key = Crypt.GenerateMD5("ZLATO");
        char[] cipher = PlayerPrefs.GetString(key).ToCharArray();
        // Changing one character at index 30 to a different letter must make the read return 0,
        // not the default 5.
        cipher[30] = cipher[30] == 'A' ? 'B' : 'A';
        PlayerPrefs.SetString(key, new string(cipher));
        Assert.Equal(0, SecurePlayerPrefs.GetInt("ZLATO", 5));
        PlayerPrefs.SetString(key, "not a cipher");
        Assert.Equal(0, SecurePlayerPrefs.GetInt("ZLATO", 5));
        // The payload is the value, a space and a device id. A foreign id reads as 0, while this
        // device's id gives back 99999.
        PlayerPrefs.SetString(key, new Crypt().Encrypt("99999 another-device-id"));
        Assert.Equal(0, SecurePlayerPrefs.GetInt("ZLATO", 5));
        PlayerPrefs.SetString(key, new Crypt().Encrypt("99999 " + SystemInfo.deviceUniqueIdentifier));
        Assert.Equal(99999, SecurePlayerPrefs.GetInt("ZLATO", 5));
    }

    [Fact]
    public void EachUpgradeCostsTenMoreThanTheLastAndRateOfFireRisesToItsNegativeMaximum()
    {
        Game.Start("MainMenu", 3);
        PlayerStats.ZLATO = 10000;
        Run("press LongRange", "wait 2");
        // Rate-of-fire prices run 250, 260, … 340, adding up to 2950 over ten presses, and each
        // press raises the level, from 1 to 11.
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal((250 + 10 * i).ToString(), Screen("LongRangeUpgradesPanel/RateOfFire/Button/UpgradeCost"));
            Run("press LongRangeRof");
        }
        // The stored rate of fire reaches −5 and is shown as 5 with MAX, and the maxed button is
        // deactivated.
        Assert.Equal((-5f, 10000 - 2950, 11), (SecurePlayerPrefs.GetFloat("LongRangeRof", 0), PlayerStats.ZLATO, PlayerStats.NIVO));
        Assert.Equal(new[] { "5", "MAX", "300" }, new[] { "LongRangeUpgradesPanel/RateOfFire/Value", "LongRangeUpgradesPanel/RateOfFire/Max",
            "LongRangeUpgradesPanel/Damage/Button/UpgradeCost" }.Select(Screen));
        Assert.Null(GameObject.Find("LongRangeRof"));
        Run("press Back", "wait 2.1", "press ShipStats", "wait 2");
        // After those ten upgrades the ship speed upgrade costs 200.
        Assert.Equal("200", Screen("ShipUpgradesPanel/Speed/Button/UpgradeCost"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnlockedShipsComeFromThePrefsAndTheRestAreLockedInShopOrder()
    {
        Game.Start("MainMenu", 0);
        ShipStats shipStats = One<ShipStats>();
        // The unlock flags are set on the live ShipStats and must survive the scene reload, which
        // then lists them after Etruscan.
        shipStats.IsNinaUnlocked = true;
        shipStats.IsGreekScoutlUnlocked = true;
        Engine.LoadScene("MainMenu");
        Game.Run(3);
        shipStats = One<ShipStats>();
        Assert.Equal(new[] { "Etruscan", "Greek_Scout", "Nina" }, shipStats.UnlockedShips);
        Assert.Equal("Etruscan", shipStats.TrenutniBrod);
        Assert.True(Shown("NavigationUnlockedPanel"));
        shipStats.ShowLockedShips();
        string[] seen = new string[3];
        // The step reads the current locked ship before ClickNextLockedShip advances, so seen
        // holds the shop order starting from the first locked ship.
        for (int i = 0; i < 3; i++, shipStats.ClickNextLockedShip())
            seen[i] = shipStats.CurrentLockedShipName;
        Assert.Equal(new[] { "Chinese_Junk", "Hms_Surprise", "Black_Pearl" }, seen);
        Assert.True(shipStats.ShopShips.interactable);

        // When all six ships are unlocked, the ship shop button is no longer interactable.
        shipStats.IsChineseJunkUnlocked = shipStats.IsHMSSurpriseUnlocked = shipStats.IsBlackPearlUnlocked = true;
        Engine.LoadScene("MainMenu");
        Game.Run(3);
        Assert.Equal(6, One<ShipStats>().UnlockedShips.Count);
        Assert.False(One<ShipStats>().ShopShips.interactable);
        Assert.Empty(Engine.Errors);
    }
}
