/*
 * Drives one ship-stat upgrade row. The value lives in SecurePlayerPrefs under Key, starting at
 * MinValue, and each paid click adds UpgradeAmount. The price rises by 10 gold per upgrade bought
 * on any row, because every row shares the NumbOfUpgrades key. After a purchase, the static
 * ShipStats.OnPurchase event makes every enabled row, and ShipStats, redraw.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Upgrade : MonoBehaviour {

    public string Key;
    public int UpgradeCost;
    public float UpgradeAmount;
    public float MinValue;
    public float MaxValue;

    public float Value {
        get {
            return SecurePlayerPrefs.GetFloat(Key, MinValue);
        }
        set {
            SecurePlayerPrefs.SetFloat(Key, value);
        }
    }

    /// <summary>
    /// Shared key: it counts upgrades bought on any row, not just this one.
    /// </summary>
    private int numbOfUpgrades {
        get {
            return SecurePlayerPrefs.GetInt("NumbOfUpgrades", 0);
        }
        set {
            SecurePlayerPrefs.SetInt("NumbOfUpgrades", value);
        }
    }

    void OnEnable() {
        ShipStats.OnPurchase += setUpgradeCost;
        // Redraws on enable so the bar matches the stored values when the panel opens.
        ShowUpgrade();
    }
    void OnDisable() {
        ShipStats.OnPurchase -= setUpgradeCost;
    }

    public void ClickUpgrade() {
        if (PlayerStats.ZLATO >= calculateCurentUpgradeCost()) {
            transform.root.GetComponent<MainMenu>().clickBuySound.Play();

            Value += UpgradeAmount;
            // Rounds to one decimal so repeated float additions do not leave values like
            // 10.300001.
            Value = (float)Math.Round(Value, 1);

            // The cost is taken before numbOfUpgrades rises, so the charge equals the price
            // checked above.
            PlayerStats.ZLATO -= calculateCurentUpgradeCost();
            PlayerStats.NIVO++;
            numbOfUpgrades++;

            ShipStats.PurchaseComplited();

        }
        else {
            transform.root.GetComponent<MainMenu>().clickMenuSound.Play();
            callInapp();
        }
    }

    void callInapp() {
        transform.root.GetComponent<MainMenu>().CallBuyGold();
    }

    void setUpgradeCost() {
        ShowUpgrade();
    }

    public void ShowUpgrade() {
        float thisUpgradeValue = Value;
        // Filled pips are the steps taken from MinValue, and total pips are the steps from
        // MinValue to MaxValue. Min 10, Max 20, Amount 2 and Value 14 give 2 filled out of 5.
        int tempIndex = Mathf.RoundToInt((thisUpgradeValue - MinValue) / UpgradeAmount);
        int tempValue = Mathf.RoundToInt((MaxValue - MinValue) / UpgradeAmount);
        // Only ten pip slots are handled; slots at or beyond the total are left as they were.
        for (int i = 0; i < 10; i++) {
            if (i < tempIndex) {
                transform.FindChild("UpgradeFieldsFull/" + i.ToString()).gameObject.SetActive(true);
                transform.FindChild("UpgradeFieldsEmty/" + i.ToString()).gameObject.SetActive(false);
            }
            else if (i < tempValue) {
                transform.FindChild("UpgradeFieldsFull/" + i.ToString()).gameObject.SetActive(false);
                transform.FindChild("UpgradeFieldsEmty/" + i.ToString()).gameObject.SetActive(true);
            }
        }

        // At or above MaxValue the cost and button are hidden and the Max label is shown instead.
        if (thisUpgradeValue >= MaxValue) {
            transform.FindChild("UpgradeAmount").gameObject.SetActive(false);
            transform.FindChild("Button").gameObject.SetActive(false);
            transform.FindChild("Max").gameObject.SetActive(true);
        }
        else {
            transform.FindChild("UpgradeAmount").gameObject.SetActive(true);
            transform.FindChild("Button").gameObject.SetActive(true);

            transform.FindChild("Max").gameObject.SetActive(false);
            transform.FindChild("UpgradeAmount").GetComponent<Text>().text = UpgradeAmount.ToString();
            transform.FindChild("Button/UpgradeCost").GetComponent<Text>().text = calculateCurentUpgradeCost().ToString();
        }
        transform.FindChild("Value").GetComponent<Text>().text = Mathf.Abs(thisUpgradeValue).ToString();
    }

    private int calculateCurentUpgradeCost() {
        // Example: a base cost of 100 after three upgrades on any rows gives a price of 130.
        return UpgradeCost + (numbOfUpgrades * 10);
    }

}
