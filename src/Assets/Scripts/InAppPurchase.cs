/*
 * Connects the game's shop to Google Play billing through OpenIAB. Start maps every SKU and calls
 * CallInapp to initialize OpenIAB. When billing is supported, the code queries the inventory for
 * those SKUs. A non-null inventory sets the static IS_INITIALIZED flag, unlocks store-owned ships
 * that ShipStats still has locked, and fills the gold bag price labels. Shop clicks start
 * purchases only after that flag is set: ship purchases unlock through
 * ShipStats.BuyShipForRealMoney, while gold bags are consumed first and credited only when
 * consumption succeeds. Results appear in InfoText for five seconds.
 */
using UnityEngine;
using OnePF;
using System.Collections.Generic;
using UnityEngine.UI;

public class InAppPurchase : MonoBehaviour
{
    /// <summary>
    /// Registered as the Google store key in CallInapp, where verification is set to VERIFY_SKIP.
    /// </summary>
    private const string googleKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    /// <summary>
    /// Each ship SKU is mapped to the same id for the Google store and is paired with a ShipStats
    /// ship name such as "Greek_Scout" in the purchase and price methods.
    /// </summary>
    private const string GREEK_SCOUT_SKU = "greek_scout";
    private const string CHINESE_JUNK_SKU = "chinese_junk";
    private const string NINA_SKU = "nina";
    private const string HMS_SURPRISE_SKU = "hms_surprise";
    private const string BLACK_PEARL_SKU = "black_pearl";

    /// <summary>
    /// Gold bag SKUs are consumed after purchase, then credited 10000, 30000 or 100000 in
    /// consumePurchaseSucceededEvent.
    /// </summary>
    private const string SMALL_GOLD_BAG = "small_gold_bag";
    private const string MEDIUM_GOLD_BAG = "medium_gold_bag";
    private const string LARGE_GOLD_BAG = "large_gold_bag";

    /// <summary>
    /// The parent of this label holds the buy Button that ShowShipsPrice enables or disables.
    /// </summary>
    public Text ShipsPriceTxt;

    public Text SmallGoldBag;
    public Text MediumGoldBag;
    public Text LargeGoldBag;

    /// <summary>
    /// Filled by mapSku in Start and passed as an array to queryInventory.
    /// </summary>
    List<string> SKUS;

    /// <summary>
    /// Set true only when an inventory query returns a non-null inventory; nothing here sets it
    /// back to false. It guards every buy click and ShowShipsPrice.
    /// </summary>
    public static bool IS_INITIALIZED = false;

    public Text InfoText;

    /// <summary>
    /// Latest inventory from queryInventorySucceededEvent; ShowShipsPrice reads it only once
    /// IS_INITIALIZED is true.
    /// </summary>
    Inventory myInventory;

    #region Unity_Events
    /// <summary>
    /// Unity runs OnEnable before Start, so these handlers are attached before CallInapp begins
    /// initialization and any callback can arrive; OnDisable removes the same set.
    /// </summary>
    private void OnEnable()
    {
        OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }

    private void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    /// <summary>
    /// SKUs must be mapped before OpenIAB.init and before billingSupportedEvent queries SKUS, hence
    /// mapping precedes CallInapp.
    /// </summary>
    void Start()
    {
        SKUS = new List<string>();

        mapSku(GREEK_SCOUT_SKU);
        mapSku(NINA_SKU);
        mapSku(CHINESE_JUNK_SKU);
        mapSku(HMS_SURPRISE_SKU);
        mapSku(BLACK_PEARL_SKU);
        mapSku(SMALL_GOLD_BAG);
        mapSku(MEDIUM_GOLD_BAG);
        mapSku(LARGE_GOLD_BAG);

        CallInapp();
    }

    /// <summary>
    /// Maps the SKU to an identical Google store SKU and records it for the inventory query.
    /// </summary>
    void mapSku(string sku)
    {
        OpenIAB.mapSku(sku, OpenIAB_Android.STORE_GOOGLE, sku);
        SKUS.Add(sku);
    }

    #endregion Unity_Events
    /// <summary>
    /// Inventory is not requested by init here; it is requested in billingSupportedEvent once init
    /// reports billing support.
    /// </summary>
    public void CallInapp()
    {
            Options o = new Options();
            o.checkInventory = false;
            o.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
            o.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, googleKey);
            o.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;

            OpenIAB.init(o);  
    }

    #region InApp_Billing
    /// <summary>
    /// Asks for every mapped SKU, so the result covers both ships and gold bags.
    /// </summary>
    void billingSupportedEvent()
    {
        // this is async method - result will be delivered via callback
        OpenIAB.queryInventory(SKUS.ToArray());
    }

    /// <summary>
    /// With no handling here, IS_INITIALIZED stays false: buy clicks do nothing and ShowShipsPrice
    /// disables the button.
    /// </summary>
    void billingNotSupportedEvent(string error)
    {
    }
    #endregion InApp_Billing

    #region Inventory
    /// <summary>
    /// Ships the store reports as owned but ShipStats has locked are unlocked again; for example,
    /// inventory holding "nina" with IsNinaUnlocked false calls BuyShipForRealMoney("Nina"). Gold
    /// bags are not checked because they are consumed.
    /// </summary>
    private void queryInventorySucceededEvent(Inventory inventory)
    {       
        myInventory = inventory;

        if (inventory != null)
        {
            IS_INITIALIZED = true;

            ShipStats myShipStats = GetComponent<ShipStats>();      

            if (inventory.HasPurchase(GREEK_SCOUT_SKU) && (!myShipStats.IsGreekScoutlUnlocked))
            {
                GetComponent<ShipStats>().BuyShipForRealMoney("Greek_Scout");
            }

            if (inventory.HasPurchase(CHINESE_JUNK_SKU) && (!myShipStats.IsChineseJunkUnlocked))
            {
                GetComponent<ShipStats>().BuyShipForRealMoney("Chinese_Junk");
            }

            if (inventory.HasPurchase(NINA_SKU) && (!myShipStats.IsNinaUnlocked))
            {
                GetComponent<ShipStats>().BuyShipForRealMoney("Nina");
            }

            if (inventory.HasPurchase(HMS_SURPRISE_SKU) && (!myShipStats.IsHMSSurpriseUnlocked))
            {
                GetComponent<ShipStats>().BuyShipForRealMoney("Hms_Surprise");
            }

            if (inventory.HasPurchase(BLACK_PEARL_SKU) && (!myShipStats.IsBlackPearlUnlocked))
            {
                GetComponent<ShipStats>().BuyShipForRealMoney("Black_Pearl");
            }

            // Labels show the store's formatted price string for each bag.
            SmallGoldBag.text = inventory.GetSkuDetails(SMALL_GOLD_BAG).Price;
            MediumGoldBag.text = inventory.GetSkuDetails(MEDIUM_GOLD_BAG).Price;
            LargeGoldBag.text = inventory.GetSkuDetails(LARGE_GOLD_BAG).Price;
        }

    }

    /// <summary>
    /// Leaves IS_INITIALIZED false, with the same effect as billingNotSupportedEvent.
    /// </summary>
    void queryInventoryFailedEvent(string error)
    {
    }

    #endregion Inventory

    #region Purchase
    /// <summary>
    /// Ships unlock as soon as the purchase succeeds. Gold bags are only consumed here; their gold
    /// is added in consumePurchaseSucceededEvent. Any other SKU only shows the message.
    /// </summary>
    void purchaseSucceededEvent(Purchase purchase)
    {
        ShowInfo("PURCHASE COMPLETED");

        if(purchase.Sku == GREEK_SCOUT_SKU)
        {
            GetComponent<ShipStats>().BuyShipForRealMoney("Greek_Scout");
        }

        else if (purchase.Sku == CHINESE_JUNK_SKU) 
        {
            GetComponent<ShipStats>().BuyShipForRealMoney("Chinese_Junk");
        }

        else if (purchase.Sku == NINA_SKU)
        {
            GetComponent<ShipStats>().BuyShipForRealMoney("Nina");
        }
        else if (purchase.Sku == HMS_SURPRISE_SKU)
        {
            GetComponent<ShipStats>().BuyShipForRealMoney("Hms_Surprise");
        }
        else if (purchase.Sku == BLACK_PEARL_SKU)
        {
            GetComponent<ShipStats>().BuyShipForRealMoney("Black_Pearl");

        } else if (purchase.Sku == SMALL_GOLD_BAG) 
        {
            OpenIAB.consumeProduct(purchase);
        } else if (purchase.Sku == MEDIUM_GOLD_BAG) 
        {
            OpenIAB.consumeProduct(purchase);
        } else if (purchase.Sku == LARGE_GOLD_BAG)
        {
            OpenIAB.consumeProduct(purchase);
        }
    
    }

    void purchaseFailedEvent(int errorCode, string errorMessage)
    {
        ShowInfo("PURCHASE FAILED");
    }

    /// <summary>
    /// Credits gold by SKU; for example, a consumed "medium_gold_bag" adds 30000 to
    /// PlayerStats.ZLATO and plays the MainMenu buy sound. Other SKUs add nothing.
    /// </summary>
    void consumePurchaseSucceededEvent(Purchase purchase)
    {
        ShowInfo("PURCHASE COMPLETED");

        if (purchase.Sku == SMALL_GOLD_BAG) {
            PlayerStats.ZLATO += 10000;
            GetComponent<MainMenu> ().clickBuySound.Play ();
        } 
        else if (purchase.Sku == MEDIUM_GOLD_BAG) 
        {
            PlayerStats.ZLATO += 30000;
            GetComponent<MainMenu>().clickBuySound.Play();
        }
        else if (purchase.Sku == LARGE_GOLD_BAG) {
            PlayerStats.ZLATO += 100000;
            GetComponent<MainMenu>().clickBuySound.Play();
        }  
    }

    /// <summary>
    /// No gold is added when consumption fails.
    /// </summary>
    void consumePurchaseFailedEvent(string error)
    {
       ShowInfo("PURCHASE FAILED");
    }

    #endregion Purchase

    #region Delaying_hides_InfoText

    /// <summary>
    /// Cancelling the pending hide restarts the five-second timer, so calls at 0 s and 3 s hide the
    /// text at 8 s. Invoke finds hideInfo by its name string, so the name must match the method.
    /// </summary>
    public void ShowInfo(string txt)
    {
        InfoText.gameObject.SetActive(true);

        InfoText.text = " " + txt;
        CancelInvoke("hideInfo");
        Invoke("hideInfo", 5.0f);
    }

    /// <summary>
    /// Clears the text as well as hiding it, so stale messages are not shown on the next
    /// activation.
    /// </summary>
    void hideInfo()
    {
        InfoText.text = string.Empty;
        InfoText.gameObject.SetActive(false);
    }

    #endregion Delaying_hides_InfoText

    /// <summary>
    /// Shows selected ship price in shop
    /// </summary>
    /// <param name="shipName"></param>
    public void ShowShipsPrice(string shipName)
    {
        // The price shows and the button is enabled only when the ship name matches a known ship
        // and the inventory has details for its SKU.
        if (IS_INITIALIZED)
        {
            if (shipName == "Greek_Scout" && myInventory.HasDetails(GREEK_SCOUT_SKU))
            {
                ShipsPriceTxt.text = myInventory.GetSkuDetails(GREEK_SCOUT_SKU).Price;
                ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = true;
            }
            else if (shipName == "Chinese_Junk" && myInventory.HasDetails(CHINESE_JUNK_SKU))
            {
                ShipsPriceTxt.text = myInventory.GetSkuDetails(CHINESE_JUNK_SKU).Price;
                ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = true;
            }
            else if (shipName == "Nina" && myInventory.HasDetails(NINA_SKU))
            {
                ShipsPriceTxt.text = myInventory.GetSkuDetails(NINA_SKU).Price;
                ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = true;
            }
            else if (shipName == "Hms_Surprise" && myInventory.HasDetails(HMS_SURPRISE_SKU))
            {
                ShipsPriceTxt.text = myInventory.GetSkuDetails(HMS_SURPRISE_SKU).Price;
                ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = true;
            }
            else if (shipName == "Black_Pearl" && myInventory.HasDetails(BLACK_PEARL_SKU))
            {
                ShipsPriceTxt.text = myInventory.GetSkuDetails(BLACK_PEARL_SKU).Price;
                ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = true;
            }
            else
            {
                // Reached for an unknown ship name or a SKU without store details.
                ShipsPriceTxt.text = string.Empty;
                ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            ShipsPriceTxt.text = string.Empty;
            ShipsPriceTxt.transform.parent.GetComponent<Button>().interactable = false;
        }
       
    }

    /// <summary>
    /// The ship to buy comes from ShipStats.CurrentLockedShipName; a name outside the five ships
    /// starts no purchase. The result arrives through purchaseSucceededEvent or
    /// purchaseFailedEvent.
    /// </summary>
    public void ClickBuyShipForRealMoney()
    {
        if(IS_INITIALIZED)
        {
            string ShipType = GetComponent<ShipStats>().CurrentLockedShipName;
            if (ShipType == "Greek_Scout")
            {
                OpenIAB.purchaseProduct(GREEK_SCOUT_SKU);
            }
            else if (ShipType == "Chinese_Junk")
            {
                OpenIAB.purchaseProduct(CHINESE_JUNK_SKU);
            }
            else if (ShipType == "Nina")
            {
                OpenIAB.purchaseProduct(NINA_SKU);
            }
            else if (ShipType == "Hms_Surprise")
            {
                OpenIAB.purchaseProduct(HMS_SURPRISE_SKU);
            }
            else if (ShipType == "Black_Pearl")
            {
                OpenIAB.purchaseProduct(BLACK_PEARL_SKU);
            }
        }
        
    }

    /// <summary>
    /// Each gold bag click starts a purchase only after initialization; crediting follows through
    /// purchaseSucceededEvent and then consumePurchaseSucceededEvent.
    /// </summary>
    public void ClickBuySmallGoldBag()
    {
        if(IS_INITIALIZED)
        {
            OpenIAB.purchaseProduct(SMALL_GOLD_BAG);
        }
        
    }

    public void ClickBuyMedumGoldBag()
    {
        if(IS_INITIALIZED)
        {
            OpenIAB.purchaseProduct(MEDIUM_GOLD_BAG);
        }
       
    }

    public void ClickBuyLargeGoldBag()
    {
        if(IS_INITIALIZED)
        {
            OpenIAB.purchaseProduct(LARGE_GOLD_BAG);
        }

        
    }


}
