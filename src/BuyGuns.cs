/*
 * Runs a shop panel where the player buys long-range guns and left and right short-range guns for
 * the current ship. The owned counts live in SecurePlayerPrefs, and the ship's MainMenuShip sets
 * the caps; the short-range cap is split between the two sides. showAwaibleGuns turns a count, a
 * cap and a unit price into filled and empty slot icons, then shows either a priced buy button or
 * a Max marker. Each click handler reads that price back, takes gold from PlayerStats, raises the
 * count, redraws the panel and calls ShipStats.PurchaseComplited. If gold is short, it opens the
 * gold purchase flow instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BuyGuns : MonoBehaviour
{
    public int LongRangePrice;
    public int ShortRangePrice;
    
    public Transform ShopLongRange;
    public Transform ShopSRRight;
    public Transform ShopSRLeft;

    /// <summary>
    /// Owned long-range guns are stored under a fixed key, and a player with nothing saved starts
    /// with 2.
    /// </summary>
    public int NumbLongRangeGuns
    {
        get
        {
            return SecurePlayerPrefs.GetInt("NumbLongRangeGuns", 2);
        }
        set
        {
            SecurePlayerPrefs.SetInt("NumbLongRangeGuns", value);
        }
    }
    /// <summary>
    /// The left and right short-range counts are stored separately, and each defaults to 3.
    /// </summary>
    public int NumbLeftShortRangeGuns
    {
        get
        {
            return SecurePlayerPrefs.GetInt("NumbLeftShortRangeGuns", 3);
        }
        set
        {
            SecurePlayerPrefs.SetInt("NumbLeftShortRangeGuns", value);
        }
    }
    public int NumbRightShortRangeGuns
    {
        get
        {
            return SecurePlayerPrefs.GetInt("NumbRightShortRangeGuns", 3);
        }
        set
        {
            SecurePlayerPrefs.SetInt("NumbRightShortRangeGuns", value);
        }
    }

    /// <summary>
    /// Waits two frames before the first redraw rather than drawing during Start itself.
    /// </summary>
    IEnumerator Start()
    {
        yield return null;
        yield return null;

        UpdateBuyGunsButtons();
    }

    public void UpdateBuyGunsButtons()
    {
        showAwaibleGuns(NumbLongRangeGuns, GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbLongRangeGuns, ShopLongRange, LongRangePrice);
        // Each side gets half of the ship's short-range cap, rounded by Mathf.RoundToInt, which
        // sends exact halves to the even integer: a cap of 6 gives 3 per side, 5 gives 2 and 7
        // gives 4.
        showAwaibleGuns(NumbLeftShortRangeGuns, Mathf.RoundToInt((GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns) * 0.5f), ShopSRLeft, ShortRangePrice);
        showAwaibleGuns(NumbRightShortRangeGuns, Mathf.RoundToInt((GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns) * 0.5f), ShopSRRight, ShortRangePrice);
    }

    /// <summary>
    /// Slots are children named 0 to 9 under UpgradeFieldsFull and UpgradeFieldsEmty, so at most
    /// ten slots are ever touched.
    /// </summary>
    private void showAwaibleGuns(int numbOfGuns, int maxNumbOfGuns, Transform gunsTrans, int price)
    {
        for (int i = 0; i < 10; i++)
        {
            // Example: with 3 owned and a cap of 5, slots 0 to 2 show full and slots 3 and 4 show
            // empty. Slots at or past the cap are left as they were.
            if (i < numbOfGuns && i < maxNumbOfGuns)
            {
                gunsTrans.FindChild("UpgradeFieldsFull/" + i).gameObject.SetActive(true);
                gunsTrans.FindChild("UpgradeFieldsEmty/" + i).gameObject.SetActive(false);
            }
            else if (i < maxNumbOfGuns)
            {
                gunsTrans.FindChild("UpgradeFieldsFull/" + i).gameObject.SetActive(false);
                gunsTrans.FindChild("UpgradeFieldsEmty/" + i).gameObject.SetActive(true);
            }
        }

        // At or over the cap, the amount and the buy button are hidden and the Max marker is
        // shown.
        if (numbOfGuns >= maxNumbOfGuns)
        {
            gunsTrans.FindChild("UpgradeAmount").gameObject.SetActive(false);
            gunsTrans.FindChild("Button").gameObject.SetActive(false);
            gunsTrans.FindChild("Max").gameObject.SetActive(true);
        }
        else
        {
            gunsTrans.FindChild("UpgradeAmount").gameObject.SetActive(true);
            gunsTrans.FindChild("Button").gameObject.SetActive(true);
            gunsTrans.FindChild("Max").gameObject.SetActive(false);
            // The cost grows with the number owned: a unit price of 100 with 3 guns shows 300, and
            // with 0 owned the label shows 0.
            gunsTrans.FindChild("Button/UpgradeCost").GetComponent<Text>().text = (price * numbOfGuns).ToString(); 
        }
    }

    public void ClickBuyLongRange()
    {
        // The price comes from the label that showAwaibleGuns wrote, so that label must hold a
        // plain integer or int.Parse throws.
        int cena = int.Parse(ShopLongRange.FindChild("Button/UpgradeCost").GetComponent<Text>().text);
        if (checkIfCanBuy(cena))
        {
            GetComponent<MainMenu>().clickBuySound.Play();

            // Gold is deducted before the count rises, and the new count then drives the redraw.
            PlayerStats.ZLATO -= cena;
            NumbLongRangeGuns ++;

            showAwaibleGuns(NumbLongRangeGuns, GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbLongRangeGuns, ShopLongRange, LongRangePrice);

            ShipStats.PurchaseComplited();
        }
        else
        {
            GetComponent<MainMenu>().clickMenuSound.Play();
            callInApp();
        }
    }

    public void ClickBuySrLeft()
    {
        int cena = int.Parse(ShopSRLeft.FindChild("Button/UpgradeCost").GetComponent<Text>().text);
        if (checkIfCanBuy(cena))
        {
            GetComponent<MainMenu>().clickBuySound.Play();

            PlayerStats.ZLATO -= cena;
            NumbLeftShortRangeGuns ++;

            // Both short-range panels are redrawn, since they share the same halved cap.
            showAwaibleGuns(NumbLeftShortRangeGuns, Mathf.RoundToInt((GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns) * 0.5f), ShopSRLeft, ShortRangePrice);
            showAwaibleGuns(NumbRightShortRangeGuns, Mathf.RoundToInt((GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns) * 0.5f), ShopSRRight, ShortRangePrice);

            ShipStats.PurchaseComplited();
        }
        else
        {
            GetComponent<MainMenu>().clickMenuSound.Play();
            callInApp();
        }
    }

    public void ClickBuySrRight()
    {
        int cena = int.Parse(ShopSRRight.FindChild("Button/UpgradeCost").GetComponent<Text>().text);
        if (checkIfCanBuy(cena))
        {
            GetComponent<MainMenu>().clickBuySound.Play();

            PlayerStats.ZLATO -= cena;
            NumbRightShortRangeGuns ++;

            showAwaibleGuns(NumbLeftShortRangeGuns, Mathf.RoundToInt((GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns) * 0.5f), ShopSRLeft, ShortRangePrice);
            showAwaibleGuns(NumbRightShortRangeGuns, Mathf.RoundToInt((GetComponent<ShipStats>().TrenutniBrodGO.GetComponent<MainMenuShip>().MaxNumbShortRangeGuns) * 0.5f), ShopSRRight, ShortRangePrice);

            ShipStats.PurchaseComplited();
        }
        else
        {
            GetComponent<MainMenu>().clickMenuSound.Play();
            callInApp();
        }
    }

    /// <summary>
    /// A balance exactly equal to the price is enough to buy.
    /// </summary>
    private bool checkIfCanBuy(int price)
    {
        if (PlayerStats.ZLATO >= price)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Runs when a purchase can't be afforded and hands over to MainMenu to offer gold.
    /// </summary>
    private void callInApp()
    {
        GetComponent<MainMenu>().CallBuyGold();
    }
    
}
