/*
 * Sells the game's coin and diamond packs through Google Play billing or the Amazon store and runs
 * a time-limited sale that boosts rewards. On start it fills a product table with default titles
 * and prices, then starts the store SDK; Google inventory results replace those defaults and
 * signal that the catalogue is ready. A purchase is sent to the store, and the returned receipt is
 * saved as a backup and checked by the game server. Approval then grants the currency, updates
 * player records and logs stats. A separate set of methods decides when a sale begins from saved
 * player times, ticks it down each second and announces its start and end.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// Unity component used as a single shared instance; the store SDK event handlers, the web
/// verification callbacks and the sale coroutine all report back into this object.
/// </summary>
public class IAPModel : MonoBehaviour
{
    /// <summary>
    /// Raised once the Google inventory query has replaced the default product entries, so
    /// listeners can read real titles and prices.
    /// </summary>
    public delegate void IAPLoadedDelegate();
    public static IAPLoadedDelegate iAPLoadedDelegate;
    /// <summary>
    /// Raised with true when a sale starts (the second flag tells whether it is the first-time
    /// bonus) and with (false, false) when the tick coroutine finds it expired.
    /// </summary>
    public delegate void IAPSalesStateChangedDelegate(bool iIsIAPSalesOn, bool iIsFirstTimeBonus);
    public static IAPSalesStateChangedDelegate iAPSalesStateChangedDelegate;
    /// <summary>
    /// Raised about once a second with the time left while a sale is running.
    /// </summary>
    public delegate void IAPSalesTickDelegate(System.TimeSpan iTimeLeft);
    public static IAPSalesTickDelegate iAPSalesTickDelegate;
    
    private const int AMZ_MAX_ATTEMPTS = 10;
    
    /// <summary>
    /// Set in Awake, so it is null until some IAPModel has woken; any later instance overwrites it.
    /// </summary>
    private static IAPModel sharedInstance = null;
    public static IAPModel instance
    {
        get { return sharedInstance; }
    }
    /// <summary>
    /// Becomes true only when the Google inventory query succeeds; the Amazon path never sets it.
    /// </summary>
    public bool iAPModelInitialized { get; private set; }
    /// <summary>
    /// Keyed by item and seeded with defaults in InitIAPProducts; it stays null until that runs, so
    /// price and title lookups need it first.
    /// </summary>
    private Dictionary<IAPItem, IAPProduct> allIAPProducts;
    /// <summary>
    /// Indexed by IAPItem ordinal; it must be filled before a store query is sent, because both
    /// stores receive this array as the list of product ids.
    /// </summary>
    private string[] allIAPProductIdentifiers = new string[GHConst.IAP_TYPE_COUNT];
    
    /// <summary>
    /// Captured when a purchase starts and read later when the asynchronous approval logs stats;
    /// VerifyBackupIAP overwrites it with Restore.
    /// </summary>
    private IAPConvertType lastIAPConvertType = IAPConvertType.IAPStore;
	private string lastConvertNote = string.Empty;
    
    //Amazon stuff
    private string amzUserIdentity = string.Empty;
    /// <summary>
    /// Filled from the Amazon item data response; PurchaseIAP refuses any SKU not listed here.
    /// Entries are appended and never cleared in this class.
    /// </summary>
    private List<string> amazonIAPAvailable = new List<string>();
    
    /// <summary>
    /// Sale lengths in hours: 24 for a normal or recurring sale, 48 for the one-time first bonus.
    /// </summary>
    private int DEFAULT_IAP_BONUS_HOURS = 24;
    private int FIRST_TIME_IAP_BONUS_HOURS = 48;
    
    /// <summary>
    /// Days that must pass after a sale's end before another one may start, split by whether the
    /// player has ever paid.
    /// </summary>
    private int DAYS_TO_SHOW_RECURRING_IAP_SALES_NEVER_BUY = 14;
    private int DAYS_TO_SHOW_RECURRING_IAP_SALES_PAID = 30;
    
    /// <summary>
    /// Tracks the one funding prompt this class may have open, so a new prompt or a finished
    /// purchase can destroy it.
    /// </summary>
    private FundingPanelScript fundingPanelScript;
    /// <summary>
    /// Kept in memory only; SetBankHasBeenShown sets it, and it is the condition for the first-time
    /// 48-hour sale.
    /// </summary>
    private bool iAPHasBeenShown = false;
    
    private void Awake()
    {
        // Registers the shared instance early, so other components can reach it from their Start
        // methods.
        sharedInstance = this;
        isIAPSalesOn = false;
    }
    
    private void Start()
    {
        iAPModelInitialized = false;
        // Both delays are counted from Start: products begin loading after 0.1 s, and the saved
        // backup receipt is re-checked after 1 s.
        StartCoroutine(InitIAPProductsSoon());
        StartCoroutine(VerifyBackupIAPSoon());
        PlayerModel.playerSyncedDelegate += PlayerSyncedHandler;
    }
    
    /// <summary>
    /// Only one store's events are subscribed, chosen by GameModel.isAmazonAppStore; OnDisable must
    /// use the same flag to detach the same set.
    /// </summary>
    private void OnEnable()
    {
        if (!GameModel.isAmazonAppStore)
        {
            GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
            GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }
        else
        {
            //Listen to amazon responds
            AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEventAmazon;
            AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEventAmazon;
            AmazonIAPManager.purchaseFailedEvent += purchaseFailedEventAmazon;
            AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEventAmazon;
            AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEventAmazon;
            AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEventAmazon;
            AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEventAmazon;
            AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEventAmazon;
        }
    }

    private void OnDisable()
    {
        PlayerModel.playerSyncedDelegate -= PlayerSyncedHandler;
        if (!GameModel.isAmazonAppStore)
        {
            GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
            GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
           	 GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
           	 GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
            GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
            GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
        }
        else
        {
            //Unsubscribe from amazon responds
            AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEventAmazon;
            AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEventAmazon;
            AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEventAmazon;
            AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEventAmazon;
            AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEventAmazon;
            AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEventAmazon;
            AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEventAmazon;
            AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEventAmazon;
        }
    }
    
    /// <summary>
    /// Delays initialisation by 0.1 s before it runs InitIAPProducts.
    /// </summary>
    private IEnumerator InitIAPProductsSoon()
    {
        yield return new WaitForSeconds(.1f);
        InitIAPProducts();
    }

    #region IAPProduct Handling
    
    /// <summary>
    /// Builds a placeholder entry from the identifier, the localized amount title and the
    /// hard-coded USD price; it is used until the store supplies real data.
    /// </summary>
    public IAPProduct CreateDefaultIAPProduct(IAPItem iIAPItem)
    {
        return new IAPProduct { productId = GetIAPIdentifier(iIAPItem), title = GetDefaultIAPTitle(iIAPItem), price = GetDefaultFormattedPrice(iIAPItem) };
    }
    
    /// <summary>
    /// Resets the product table and fills both the identifier array and the defaults for every
    /// ordinal from 0 to IAP_TYPE_COUNT-1. It then starts the store: Google gets its key and later
    /// fires billingSupportedEvent, while Amazon waits one second in AmazonIAPInit.
    /// </summary>
    public void InitIAPProducts()
    {
        allIAPProducts = new Dictionary<IAPItem, IAPProduct>();
        for (int i = 0; i < GHConst.IAP_TYPE_COUNT; i++)
        {
            allIAPProductIdentifiers[i] = GetIAPIdentifier((IAPItem)i);
            allIAPProducts[(IAPItem)i] = CreateDefaultIAPProduct((IAPItem)i);
        }
        
        if (!GameModel.isAmazonAppStore)
        {
            GoogleIAB.init(GetGooglePubKey());
        }
        else
        {
            StartCoroutine(AmazonIAPInit());
        }
    }

    /// <summary>
    /// Returns 1.5, the same factor RewardIAP applies to a purchase made during a sale.
    /// </summary>
    public float GetIAPPromotionMultiplier()
    {
        return (1 + 0.5f);
    }

    /// <summary>
    /// Picks the key by the rated-R build flag, matching the split used for product identifiers.
    /// </summary>
    public static string GetGooglePubKey()
    {
        if (GameModel.isRatedR)
        {
            return "YOUR_GOOGLE_PLAY_PUBLIC_KEY_R";
        }

        return "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    }

    /// <summary>
    /// Runs only after a successful Google inventory query. It marks the model ready, dumps each
    /// product in test mode, then notifies listeners.
    /// </summary>
    private void IAPProductInitializedHandler()
    {
        iAPModelInitialized = true;
        if (GameModel.isTestMode)
        {
            foreach (var p in allIAPProducts.Keys)
            {
                print("GH:"+p+":"+allIAPProducts[p]);
            }
        }
        if (iAPLoadedDelegate != null)
        {
            iAPLoadedDelegate();
        }
    }

    /// <summary>
    /// Records the conversion source and note for later stats, shows a one-second busy spinner,
    /// then sends the store request. The reward does not arrive here; it comes later through the
    /// receipt verification callbacks. The returned string is always empty outside the test branch.
    /// </summary>
    public string PurchaseIAP(IAPItem iIAPItem, IAPConvertType iIAPConvertType, string iConvertNote)
    {
		LoadingModel.instance.ShowBusySpinForDuration(1);
        lastIAPConvertType = iIAPConvertType;
        lastConvertNote = iConvertNote;
        
        bool hasTestModeBuyEnabled = false;
        if (hasTestModeBuyEnabled)
        {
            GameModel.instance.playerModel.playerInfo.IncrementIAPBought(iIAPItem);
            StatsModel.instance.LogIAPConvert(lastIAPConvertType, lastConvertNote);
            StatsModel.instance.LogFlurryIAPPurchase(iIAPItem, iIAPConvertType, iConvertNote);
            RewardIAP(iIAPItem);
            
            return "BUYING IN TEST MODE: iIAPItem";
        }
        else
        {
            string logMessageError = string.Empty;
            if (!GameModel.isAmazonAppStore)
            {
                // The device ID is passed along with the product id as the purchase payload.
                GoogleIAB.purchaseProduct(GetIAPIdentifier(iIAPItem), GameModel.instance.playerModel.playerInfo.deviceID);
            }
            else
            {
                // Amazon purchases need two things: the SKU must have been reported available by
                // itemDataRequestFinishedEventAmazon, and a user id must have arrived from
                // onGetUserIdResponseEventAmazon. If either is missing, the request is only
                // logged.
                bool VALID_AMZ_SKU_CHECK = false;
                var chosenSku = GetIAPIdentifier(iIAPItem);
                foreach (string s in amazonIAPAvailable)
                {
                    if (s.Equals(chosenSku))
                    {
                        print("GH: Amazon SKU available! Making purchase request for " + chosenSku);
                        VALID_AMZ_SKU_CHECK = true;
                        break;
                    }
                }
                
                if (VALID_AMZ_SKU_CHECK && amzUserIdentity != null && !amzUserIdentity.Equals(string.Empty))
                {
                    AmazonIAP.initiatePurchaseRequest(GetIAPIdentifier(iIAPItem));
                }
                else
                {
                    print("GH: Amazon SKU not available or user ID missing - [SKU:" + chosenSku + "] User: " + amzUserIdentity);
                }
            }
            
            print("GH: purchasing:" + GetLocalizedTitle(iIAPItem));
            
            return logMessageError;
        }
    }
    
    /// <summary>
    /// Builds the store product id as a fixed prefix, which depends on the rated-R flag, then a dot
    /// and the enum name. GetIAPItemFromProductIdentifier reverses this by stripping the prefix and
    /// the dot.
    /// </summary>
    public static string GetIAPIdentifier(IAPItem iIAPItem)
    {
        string result = string.Empty;
        if (GameModel.isRatedR)
        {
            result = "com.gartatro.beattheboss3r." + iIAPItem.ToString();
        }
        else
        {
            result = "com.gartatro.beattheboss3." + iIAPItem.ToString();
        }
        return result;
    }

    /// <summary>
    /// Both localized accessors return an empty string in every case.
    /// </summary>
    public string GetLocalizedTitle(IAPItem iIAPItem)
    {
        return string.Empty;
    }
    
    public string GetLocalizedDescription(IAPItem iIAPItem)
    {
        return string.Empty;
    }

    /// <summary>
    /// Reads from the product table, so InitIAPProducts must have run; before that allIAPProducts
    /// is null and the lookup throws.
    /// </summary>
    public string GetIAPFormattedPrice(IAPItem iIAPItem)
    {
        return allIAPProducts[iIAPItem].price;
    }
    
    public string GetIAPTitle(IAPItem iIAPItem)
    {
        return allIAPProducts[iIAPItem].title;
    }
    
    /// <summary>
    /// Reads the server-supplied amount array by the enum ordinal, so that array's order must
    /// follow IAPItem.
    /// </summary>
    public static int GetIAPAmount(IAPItem iIAPItem)
    {
        return GameModel.instance.serverVars.IAPAmount[(int)iIAPItem];
    }
    
    /// <summary>
    /// True only for the six diamond packs; RewardIAP uses it to choose diamonds or coins.
    /// </summary>
    public static bool IsIAPDiamond(IAPItem iIAPItem)
    {
        bool result = false;
        
        if (iIAPItem == IAPItem.diamonds1
            || iIAPItem == IAPItem.diamonds2 
            || iIAPItem == IAPItem.diamonds3 
            || iIAPItem == IAPItem.diamonds4 
            || iIAPItem == IAPItem.diamonds5 
            || iIAPItem == IAPItem.diamonds6)
        {
            result = true;
        }
        
        return result;
    }
    
    /// <summary>
    /// Randomly offers one of the three largest packs that still covers the need. With a roll under
    /// 0.25 it tries tier 4. A roll under 0.55, or a tier 4 too small, tries tier 5. Otherwise it
    /// gives tier 6 whatever the need. For example, a roll of 0.1 with a need above tier 4's amount
    /// falls through to tier 5.
    /// </summary>
    public IAPItem GetValueItem(bool isCoins, int needAmount)
    {
        float val = UnityEngine.Random.value;
        if (isCoins)
        {
            if (val < 0.25f)
            {
                if (needAmount < GetIAPAmount(IAPItem.coins4))
                {
                    return IAPItem.coins4;
                }
            }

            if (val < 0.55f)
            {
                if (needAmount < GetIAPAmount(IAPItem.coins5))
                {
                    return IAPItem.coins5;
                }
            }
            return IAPItem.coins6;
        }
        else
        {
            if (val < 0.25f)
            {
                if (needAmount < GetIAPAmount(IAPItem.diamonds4))
                {
                    return IAPItem.diamonds4;
                }
            }

            if (val < 0.55f)
            {
                if (needAmount < GetIAPAmount(IAPItem.diamonds5))
                {
                    return IAPItem.diamonds5;
                }
            }
            return IAPItem.diamonds6;
        }
    }
    
    /// <summary>
    /// Returns the smallest pack whose amount strictly exceeds the need. A need equal to a pack's
    /// amount moves up a tier: if coins1 gives 100, a need of 100 returns coins2. Any need past
    /// tier 5 returns tier 6.
    /// </summary>
    public IAPItem GetCheapItem(bool isCoins, int needAmount)
    {
        if (isCoins)
        {
            if (needAmount < GetIAPAmount(IAPItem.coins1))
            {
                return IAPItem.coins1;
            }
            else if (needAmount < GetIAPAmount(IAPItem.coins2))
            {
                return IAPItem.coins2;
            }
            else if (needAmount < GetIAPAmount(IAPItem.coins3))
            {
                return IAPItem.coins3;
            }
            else if (needAmount < GetIAPAmount(IAPItem.coins4))
            {
                return IAPItem.coins4;
            }
            else if (needAmount < GetIAPAmount(IAPItem.coins5))
            {
                return IAPItem.coins5;
            }
            else
            {
                return IAPItem.coins6;
            }
        }
        else
        {
            if (needAmount < GetIAPAmount(IAPItem.diamonds1))
            {
                return IAPItem.diamonds1;
            }
            else if (needAmount < GetIAPAmount(IAPItem.diamonds2))
            {
                return IAPItem.diamonds2;
            }
            else if (needAmount < GetIAPAmount(IAPItem.diamonds3))
            {
                return IAPItem.diamonds3;
            }
            else if (needAmount < GetIAPAmount(IAPItem.diamonds4))
            {
                return IAPItem.diamonds4;
            }
            else if (needAmount < GetIAPAmount(IAPItem.diamonds5))
            {
                return IAPItem.diamonds5;
            }
            else
            {
                return IAPItem.diamonds6;
            }
        }
    }
    #endregion
    
    #region iap sales

    /// <summary>
    /// Set only by CheckAndSetIAPSale and cleared only by DoIAPSalesTick; Awake starts it at false.
    /// </summary>
    public bool isIAPSalesOn { get; private set; }
    //if player has never bought iap and iap bank has never been shown, sales are off
    //if player has never bought and has seen the iap bank, turn is sales on on (and 48 hr bonus)
    public void CheckAndSetIAPSale()
    {
        // Returning early while a sale runs keeps a second tick coroutine from being started.
        if (isIAPSalesOn)
        {
            return;
        }
        
        int iapBonusHours = DEFAULT_IAP_BONUS_HOURS;
        PlayerInfo pInfo = GameModel.instance.playerModel.playerInfo;
        bool toSetIAPSale = false;
        // A saved end time still in the future means a sale is already running, for example after
        // a restart. It is resumed without changing the end time or the count, and the popup is
        // reopened only for the first sale.
        if (((pInfo.iapSalesEndTime) - GameModel.instance.GetCurrentUTCDateTime()).TotalSeconds > 0)
        {
            toSetIAPSale = true;
            
            if (GameModel.instance.playerModel.playerInfo.iapSalesCount == 1)//pop up an unused sales offer - if it is 1
            {
                CheckAndShowSalesPopUp();            
            }
        }
        else
        {
            // For a payer, a new 24-hour sale opens once 30 whole days have passed since the last
            // sale ended. An end time of DateTime.MinValue, which ResetIAPSalesTimeByUpdate can
            // set, makes this gap huge, so the sale opens at once.
            if (GameModel.instance.playerModel.playerInfo.totalIAPBought > 0)
            {
                int sinceLastIAPInDays = (int)((GameModel.instance.GetCurrentUTCDateTime() - pInfo.iapSalesEndTime).TotalDays);
                if (sinceLastIAPInDays >= DAYS_TO_SHOW_RECURRING_IAP_SALES_PAID)
                {
                    toSetIAPSale = true;
                }
                else
                {
                }
            }
            else if (pInfo.firstIAPBonusShown)
            {
                int sinceLastIAPInDays = (int)((GameModel.instance.GetCurrentUTCDateTime() - pInfo.iapSalesEndTime).TotalDays);
                if (sinceLastIAPInDays >= DAYS_TO_SHOW_RECURRING_IAP_SALES_NEVER_BUY)
                {
                    toSetIAPSale = true;
                }
                else
                {
                }
            }
            else if (iAPHasBeenShown)
            {
                iapBonusHours = FIRST_TIME_IAP_BONUS_HOURS;
                toSetIAPSale = true;
                pInfo.firstIAPBonusShown = true;
                // Only this line sets this field, and nothing in this class clears it, so later
                // announcements keep reporting true.
                isFirstTimePurchase = true;
            }
            else
            {
            }
            
            if (toSetIAPSale)
            {
                // The new end time is now plus the bonus hours, for example now + 48 h for the
                // first-time sale. The count increments, and every sale after the first tries to
                // show the popup.
                pInfo.iapSalesEndTime = GameModel.instance.GetCurrentUTCDateTime().Add(System.TimeSpan.FromHours(iapBonusHours));
                GameModel.instance.playerModel.playerInfo.iapSalesCount++;
                if (GameModel.instance.playerModel.playerInfo.iapSalesCount > 1)
                    CheckAndShowSalesPopUp();
            }
        }
        
        // On any start or resume, the player model is marked for saving, the flag is raised,
        // listeners are told, and the once-a-second countdown begins.
        if (toSetIAPSale)
        {
            GameModel.instance.saveModel.SetNeedToSavePlayerModel();
            isIAPSalesOn = true;
            if (iAPSalesStateChangedDelegate != null)
            {
                iAPSalesStateChangedDelegate(true, isFirstTimePurchase);
            }
            StartCoroutine(DoIAPSalesTick());
        }
        else
        {
        }
    }

    /// <summary>
    /// Opens the sale popup at most once per sale number by comparing the sale count with the last
    /// index shown, then records that index.
    /// </summary>
    void CheckAndShowSalesPopUp()
    {
        if (GameModel.instance.playerModel.playerInfo.iapSalesCount != GameModel.instance.playerModel.playerInfo.iapSalesPopUpShownIndex)
        {
            GameObject salesPopupPrefab = Resources.Load("HUD/IAPSalesPanelPrefab") as GameObject;
            HUD.instance.panelModel.CreatePanel(salesPopupPrefab);
            
            GameModel.instance.playerModel.playerInfo.iapSalesPopUpShownIndex = GameModel.instance.playerModel.playerInfo.iapSalesCount;
        }
    }
    
    /// <summary>
    /// Only affects players with no purchases. It sets the end time to DateTime.MinValue, so the
    /// day-gap checks in CheckAndSetIAPSale pass at once.
    /// </summary>
    public void ResetIAPSalesTimeByUpdate()
    {
        if (GameModel.instance.playerModel.playerInfo.totalIAPBought <= 0)//player has never purchased
        {
            GameModel.instance.playerModel.playerInfo.iapSalesEndTime = System.DateTime.MinValue;
        }
    }

    /// <summary>
    /// Loops each second while the sale is on. The pass that finds the time used up clears the flag
    /// and sends one end notification, and the loop exits on its next check.
    /// </summary>
    IEnumerator DoIAPSalesTick()
    {
        while (isIAPSalesOn)
        {
            System.TimeSpan timeLeft = GameModel.instance.playerModel.playerInfo.iapSalesEndTime - GameModel.instance.GetCurrentUTCDateTime();
            if (timeLeft.TotalSeconds <= 0)
            {
                isIAPSalesOn = false;
                if (iAPSalesStateChangedDelegate != null)
                {
                    iAPSalesStateChangedDelegate(false, false);
                }
            }
            else
            {
                if (iAPSalesTickDelegate != null)
                {
                    iAPSalesTickDelegate(timeLeft);
                }
            }
            yield return new WaitForSeconds(1);
        }
    }
    
    /// <summary>
    /// Schedules a reminder three hours before the sale ends, and only if at least three hours
    /// remain. The delay is cast to whole hours before multiplying: 5.7 hours left gives (int)2.7 =
    /// 2, so 7200 seconds.
    /// </summary>
    public void SetLocalNotifications()
    {
        int remindBeforeHours = 3;
        if (isIAPSalesOn)
        {
            double hoursLeft = (GameModel.instance.playerModel.playerInfo.iapSalesEndTime - GameModel.instance.GetCurrentUTCDateTime()).TotalSeconds / 3600f;
            if (hoursLeft >= remindBeforeHours)
            {
                string title = Localization.GetLocalizedString(222);
                
                if (GameModel.language != Language.English)
                {
                    // Non-English titles get a fixed countdown text added after the localized
                    // string.
                    title = Localization.GetLocalizedString(221) + "2:59:59.";
                }
                string message = Localization.GetLocalizedString(223);
                
                GHTool.DoLocalNotification((int)(hoursLeft - remindBeforeHours) * 3600, title, message, (int)LocalNotificationIDs.IAPSalesEnding);
            }
        }
    }
    
    /// <summary>
    /// Records that the bank was shown; this is the trigger for the first-time sale branch in
    /// CheckAndSetIAPSale.
    /// </summary>
    public void SetBankHasBeenShown()
    {
        iAPHasBeenShown = true;
        if (!isIAPSalesOn)
        {
            CheckAndSetIAPSale();
        }
    }
    
    /// <summary>
    /// Re-checks the sale whenever the player data syncs, since sync can change the saved end time
    /// and purchase totals.
    /// </summary>
    void PlayerSyncedHandler(bool iFirstTimeSynced)
    {
        if (!isIAPSalesOn)
        {
            CheckAndSetIAPSale();
        }
    }

    #endregion
    
    #region default iap title handling
    /// <summary>
    /// Builds the title as the server amount plus the localized coin or diamond word; items outside
    /// the twelve packs get an empty string.
    /// </summary>
    public static string GetDefaultIAPTitle(IAPItem iIAPItem)
    {
        string result = string.Empty;
        if (iIAPItem == IAPItem.coins1 || iIAPItem == IAPItem.coins2 || iIAPItem == IAPItem.coins3 || iIAPItem == IAPItem.coins4 || iIAPItem == IAPItem.coins5 || iIAPItem == IAPItem.coins6)
        {
            result = GetIAPAmount(iIAPItem) + " " + Localization.GetLocalizedString(7);
        }
        else if (iIAPItem == IAPItem.diamonds1 || iIAPItem == IAPItem.diamonds2 || iIAPItem == IAPItem.diamonds3 || iIAPItem == IAPItem.diamonds4 || iIAPItem == IAPItem.diamonds5 || iIAPItem == IAPItem.diamonds6)
        {
            result = GetIAPAmount(iIAPItem) + " " + Localization.GetLocalizedString(9);
        }
        return result;
    }
    #endregion
	
    #region default iap price handling
    /// <summary>
    /// Prefixes a dollar sign to the float's default string form, for example "$4.99". An item not
    /// in the table gives "$0".
    /// </summary>
    public static string GetDefaultFormattedPrice(IAPItem iIAPItem)
    {
        return "$" + GetDefaultIAPPriceInUSD(iIAPItem);
    }
    
    /// <summary>
    /// Fixed USD prices, the same for matching coin and diamond tiers; they serve as the default
    /// display price and as the value sent with the purchase event.
    /// </summary>
    public static float GetDefaultIAPPriceInUSD(IAPItem iIAPItem)
    {
        float result = 0;
        
        switch (iIAPItem)
        {
            case IAPItem.coins1:
                result = 1.99f;
                break;
            case IAPItem.coins2:
                result = 4.99f;
                break;
            case IAPItem.coins3:
                result = 9.99f;
                break;
            case IAPItem.coins4:
                result = 24.99f;
                break;
            case IAPItem.coins5:
                result = 49.99f;
                break;
            case IAPItem.coins6:
                result = 99.99f;
                break;
            case IAPItem.diamonds1:
                result = 1.99f;
                break;
            case IAPItem.diamonds2:
                result = 4.99f;
                break;
            case IAPItem.diamonds3:
                result = 9.99f;
                break;
            case IAPItem.diamonds4:
                result = 24.99f;
                break;
            case IAPItem.diamonds5:
                result = 49.99f;
                break;
            case IAPItem.diamonds6:
                result = 99.99f;
                break;
        }
        
        return result;
    }
    #endregion

    /// <summary>
    /// Set true by the first-time sale branch and passed to the sale-state listeners.
    /// </summary>
    bool isFirstTimePurchase;
    #region spending related
    /// <summary>
    /// Compares the player's diamond or coin balance with the cost. When it falls short, the method
    /// replaces any open funding panel with a new one given the shortfall, for example 50 needed −
    /// 30 held = 20. The caller should only spend if this returns true.
    /// </summary>
    public bool CheckIfHaveEnoughToSpend(bool iIsDiamond, float iAmountNeeded, IAPConvertType iIAPConvertType, string iConverstionNote)
    {
        bool result = false;
        float needMoreToGetIAP = 0;
        if (iIsDiamond)
        {
            if (GameModel.instance.playerModel.playerInfo.GetDiamonds() >= iAmountNeeded)
            {
                result = true;
            }
            else
            {
                needMoreToGetIAP = iAmountNeeded - GameModel.instance.playerModel.playerInfo.GetDiamonds();
            }
        }
        else
        {
            if (GameModel.instance.playerModel.playerInfo.GetCoins() >= iAmountNeeded)
            {
                result = true;
            }
            else
            {
                needMoreToGetIAP = iAmountNeeded - GameModel.instance.playerModel.playerInfo.GetCoins();
            }
        }
        if (!result)
        {
            if (fundingPanelScript != null)
            {
                Destroy(fundingPanelScript.gameObject);//remove old alert panel
            }
            GameObject fundingPanelPrefab = Resources.Load("HUD/FundingPanelPrefab") as GameObject;
            GameObject newFundingPanelGO = HUD.instance.panelModel.CreatePanel(fundingPanelPrefab);
            fundingPanelScript = newFundingPanelGO.GetComponent<FundingPanelScript>();
            fundingPanelScript.InitPanel(iIsDiamond, needMoreToGetIAP, iIAPConvertType, iConverstionNote);
        }
        return result;
    }
    
    
    /// <summary>
    /// Rounds the remaining time up to whole 15-minute blocks, applies the server ratio, then
    /// rounds up again. For example, 16 minutes becomes 30, and with a ratio of 0.5 that costs 15
    /// diamonds.
    /// </summary>
    public float GetSpeedUpDiamondCost(float iMinutesLeft)
    {
        int minutesLeftInInts = Mathf.CeilToInt(iMinutesLeft / 15f) * 15;
        int priceInDiamond = Mathf.CeilToInt(minutesLeftInInts * GameModel.instance.serverVars.speedUpCostDiamondRatio);
        return priceInDiamond;
    }
    #endregion
    
    #region receipt verification
    
    /// <summary>
    /// Stores the pending receipt in the player record, so an interrupted verification can be
    /// retried on the next launch by VerifyBackupIAP.
    /// </summary>
    private void SaveBackupIAP(string iProductIdentifier, string iBase64EncodedTransactionReceipt)
    {
        GameModel.instance.playerModel.playerInfo.backupIAPProductIdentifier = iProductIdentifier;
        GameModel.instance.playerModel.playerInfo.backupIAPBase64EncodedTransactionReceipt = iBase64EncodedTransactionReceipt;
    }

    /// <summary>
    /// Clears the backup and marks the player model for saving; both verification handlers call
    /// this first, whatever the outcome.
    /// </summary>
    private void ClearBackupIAP()
    {
        GameModel.instance.playerModel.playerInfo.backupIAPProductIdentifier = string.Empty;
        GameModel.instance.playerModel.playerInfo.backupIAPBase64EncodedTransactionReceipt = string.Empty;
        GameModel.instance.saveModel.SetNeedToSavePlayerModel();
    }
    
    IEnumerator VerifyBackupIAPSoon()
    {
        yield return new WaitForSeconds(1);
        VerifyBackupIAP();
    }
    
    //to be called at the game start
    public void VerifyBackupIAP()
    {
        // A non-empty backup id means an earlier verification never returned. The receipt is
        // re-sent with the conversion type set to Restore for its stats.
        if (GameModel.instance.playerModel.playerInfo.backupIAPProductIdentifier != null
            && GameModel.instance.playerModel.playerInfo.backupIAPProductIdentifier != string.Empty)
        {
            lastIAPConvertType = IAPConvertType.Restore;
            VerifyIAPReceipt(GameModel.instance.playerModel.playerInfo.backupIAPProductIdentifier, GameModel.instance.playerModel.playerInfo.backupIAPBase64EncodedTransactionReceipt);
        }
        else
        {
        }
    }
    
    /// <summary>
    /// Grants an approved purchase. It consumes the product, converts the id back to an item,
    /// rewards it, recharges scratch-card chances, counts the purchase, marks data for saving, logs
    /// stats and reports the default USD price.
    /// </summary>
    private void IAPPurchaseApproved(string iProductIdentifier, bool iIsVerified)
    {
        GoogleIAB.consumeProduct(iProductIdentifier);
        
        IAPItem purchasedItem = GetIAPItemFromProductIdentifier(iProductIdentifier);
        
        //add the product to player's stuff! Could add diamonds or coins
        RewardIAP(purchasedItem);

        //charge recharge card counts;
        GameModel.instance.playerModel.playerInfo.RechargeScratchCardHighChanceCountByIAP();
        
        GameModel.instance.playerModel.playerInfo.IncrementIAPBought(purchasedItem);
        GameModel.instance.saveModel.SetNeedToSavePlayerModel();
        if (iIsVerified)
        {
            StatsModel.instance.LogIAPConvert(lastIAPConvertType, lastConvertNote);
            StatsModel.instance.LogFlurryIAPPurchase(purchasedItem, IAPConvertType.NotVerified, lastConvertNote);
        }
        else
        {
            StatsModel.instance.LogIAPConvert(lastIAPConvertType, lastConvertNote);
            StatsModel.instance.LogFlurryIAPPurchase(purchasedItem, IAPConvertType.NotVerified, lastConvertNote);
        }
        
        Fiksu.UploadPurchaseEvent(string.Empty, GetDefaultIAPPriceInUSD(purchasedItem), "USD");
    }
    
    /// <summary>
    /// Shortcut used by both verification callbacks; it always passes true for verified.
    /// </summary>
    private void IAPPurchaseApproved(string iProductIdentifier)
    {
        IAPPurchaseApproved(iProductIdentifier, true);
    }
    
    /// <summary>
    /// A purchase counts as on sale while the sale runs, or within 120 seconds after it ended, so a
    /// purchase started just before expiry still gets the bonus. In that case the amount is
    /// multiplied by 1.5, so 1000 coins become 1500.
    /// </summary>
    private void RewardIAP(IAPItem iIAPItem)
    {
		bool inSalesPromotion = false;
		double timeFromSalesEnd = (GameModel.instance.playerModel.playerInfo.iapSalesEndTime - GameModel.instance.GetCurrentUTCDateTime()).TotalSeconds;
		if (isIAPSalesOn || (timeFromSalesEnd > -120 && timeFromSalesEnd < 0))//player still operating iap after sales end
		{
			inSalesPromotion = true;
		}

        SoundManager.instance.PlaySound(SoundEnum.soundPurchase);
        
        string title = Localization.GetLocalizedString(53);//"Thank you!";
        
        
        string description = Localization.GetLocalizedString(54);//"Thanks for purchasing";
        if (inSalesPromotion)
        {
            description = description + " " + Localization.GetLocalizedString(110);
        }
        
        PanelScript alertPanel = HUD.instance.panelModel.CreateAlertPanel(title, description);
        if (GameModel.isTestMode)
            print("GH:IAP purcahsed completed:"+iIAPItem);
        
        // The panel's text is blanked, the font model is applied to its title, description and
        // button, and then the localized text is set again.
        alertPanel.SetTitle(string.Empty);
        alertPanel.SetDescription(string.Empty);
        alertPanel.SetYesButtonText(string.Empty);
        FontModel fontModel = GameModel.instance.fontModel;
        fontModel.SetAlertPanelTitleFont(alertPanel.title);
        fontModel.SetAlertPanelDescriptionFont(alertPanel.description);
        fontModel.SetAlertPanelOkayFont(alertPanel.yesButtonText);
        alertPanel.SetTitle(title);
        alertPanel.SetDescription(description);
        alertPanel.SetYesButtonText(Localization.GetLocalizedString(55));//"Okay");
        
		float amountToReward = IAPModel.GetIAPAmount(iIAPItem);
		if (inSalesPromotion)
		{
			amountToReward *= 1.5f;
		}
        // Diamond packs drop five diamonds and five coins on the ground; coin packs drop ten
        // coins.
        if (IAPModel.IsIAPDiamond(iIAPItem))
        {
            GameModel.instance.playerModel.AddDiamonds(amountToReward, IncomeType.IAP);
            PlayScene.instance.DropDiamondsOnGround(5);
            PlayScene.instance.DropCoinsOnGround(5);
        }
        else
        {
            GameModel.instance.playerModel.AddCoins(amountToReward, IncomeType.IAP);
            PlayScene.instance.DropCoinsOnGround(10);
        }
        
        // A completed purchase closes any open funding prompt and saves the game.
        if (fundingPanelScript != null)
        {
            Destroy(fundingPanelScript.gameObject);//remove old alert panel
        }
        GameModel.instance.SaveGame();
    }
    
    /// <summary>
    /// Builds the same id as GetIAPIdentifier but reads the rated-R flag through
    /// GameModel.IsRatedR().
    /// </summary>
    public string GetIAPName(IAPItem iIAPItem)
    {
        string result = string.Empty;
        if (GameModel.IsRatedR())
        {
            result = "com.gartatro.beattheboss3r." + iIAPItem.ToString();
        }
        else
        {
            result = "com.gartatro.beattheboss3." + iIAPItem.ToString();
        }
        
        return result;
    }
    
    //inverse of GetIAPName
    public static IAPItem GetIAPItemFromProductIdentifier(string iIdentifier)
    {
        string prefix = "com.gartatro.beattheboss3";
        if (GameModel.isRatedR)
        {
            prefix = "com.gartatro.beattheboss3r";
        }
        int len = prefix.Length;
        string enumString = iIdentifier.Substring(len+1);
        return (IAPItem)GHTool.GetEnum(typeof(IAPItem), enumString);
    }
    
    /// <summary>
    /// Clears the backup before anything else. A verification_result of 1 approves the product
    /// named in the server response. Any other value is logged and the player record is marked
    /// through setIsHacker.
    /// </summary>
    private void VerifyReceiptSuccessfulHander(Dictionary<string, object> iResult, object iSenderID)
    {
        ClearBackupIAP();
        //log the verification log
        print("GH: VerifyReceiptSuccessfulHander:"+Json.Serialize(iResult));
        int verificationResult = GHTool.GetIntFromDict("verification_result", iResult);
        string productID = GHTool.GetStringFromDict("product_id", iResult);
        string verificationLog = GHTool.GetStringFromDict("log", iResult);
        print("GH: iap verification log:" + verificationLog);

        if (verificationResult == 1)
        {
            IAPPurchaseApproved(productID);
        }
        else
        {
            print("GH: IAP verification failed:" + verificationLog + ". Logging player has iap hacker");
            GameModel.instance.playerModel.playerInfo.setIsHacker("iap_hacker");
        }
    }
    
    /// <summary>
    /// Also clears the backup. It then approves the product anyway, recovering its id from the
    /// sender object, which callers set to the product id.
    /// </summary>
    private void VerifyReceiptFailedfulHander(string iErrorCode, string iErrorMessage, Dictionary<string, object> iResult, object iSenderID)
    {
        ClearBackupIAP();
        string productID = iSenderID.ToString();
        print("GH: IAP verification failed(" + iErrorCode + ")" + iErrorMessage);
        print("Still rewarding player due to connection issues");
        IAPPurchaseApproved(productID);
    }
    
    /// <summary>
    /// Saves the receipt as a backup, then parses the Google purchase JSON for orderId and
    /// productId; both keys must be present or the lookup throws. These are posted with the raw
    /// data and signature, a test flag of 1 in test mode, and the product id as the sender id for
    /// the failure handler.
    /// </summary>
    private void VerifyIAPReceipt(string iData, string iSignature)
    {
        SaveBackupIAP(iData,  iSignature);
        print("GH: iData:" + iData);
        print("GH: isignature:" + iSignature);
        
        //Parse receipt
        Dictionary<string, object> ordersHashTable = Prime31.Json.jsonDecode(iData) as Dictionary<string, object>;

        print("GH:====Printing ordersHasTable====");
        foreach (var key in ordersHashTable.Keys)
        {
            print("GH:"+key + ":" + ordersHashTable[key]);
        }
        print("GH:===========");
        
        string verifyPackageOrderID = ordersHashTable["orderId"].ToString();
        string verifyPackageProductID = ordersHashTable["productId"].ToString();
        
        print("GH: verifying:" + verifyPackageProductID + "\n order id:" + verifyPackageOrderID);
        int playerTest = 0;
        if (GameModel.isTestMode)
        {
            playerTest = 1;
        }
        WebModel.instance.VerifyReceiptAndroid(verifyPackageOrderID, verifyPackageProductID, GameModel.instance.playerModel.playerInfo.deviceID, iData, iSignature, playerTest,
            VerifyReceiptSuccessfulHander, VerifyReceiptFailedfulHander, verifyPackageProductID);
    }
    #endregion

    #region google billing event handlers

    void billingSupportedEvent()
    {
        UnityEngine.Debug.Log("GH:billingSupportedEvent");
        // Queries every known product id; auto-verification is off, so purchases arrive through
        // purchaseCompleteAwaitingVerificationEvent and go to the server for checking.
        GoogleIAB.queryInventory(allIAPProductIdentifiers);
        GoogleIAB.setAutoVerifySignatures(false);
    }

    
    void billingNotSupportedEvent(string error)
    {
        UnityEngine.Debug.Log("GH:billingNotSupportedEvent: " + error);
    }

    
    /// <summary>
    /// Replaces the default entry for each returned product whose id matches; items the store did
    /// not return keep their defaults. It then marks the model ready and re-sends any purchases
    /// that are still unconsumed.
    /// </summary>
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> allProducts)
    {
        UnityEngine.Debug.Log("GH:queryInventorySucceededEvent");
        for (int i = 0; i < allProducts.Count; i++)
        {
            for (int j = 0; j < GHConst.IAP_TYPE_COUNT; j++)
            {
                if (allProducts[i].productId == GetIAPIdentifier((IAPItem)j))
                {
                    allIAPProducts[(IAPItem)j] = new IAPProduct(allProducts[i]);
                    break;
                }
            }
        }
        
        IAPProductInitializedHandler();
        
        if (purchases.Count > 0)
        {
            StartCoroutine(RestoreReceipts(purchases));
        }
    }

    
    void queryInventoryFailedEvent(string error)
    {
        UnityEngine.Debug.Log("GH:queryInventoryFailedEvent: " + error);
    }

    /// <summary>
    /// The main Google purchase path: every completed purchase arrives here and is passed to server
    /// verification.
    /// </summary>
    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        UnityEngine.Debug.Log("GH:purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
        
        VerifyIAPReceipt(purchaseData, signature);
    }

    /// <summary>
    /// The remaining Google events only log; the reward is driven by
    /// purchaseCompleteAwaitingVerificationEvent.
    /// </summary>
    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        UnityEngine.Debug.Log("GH:purchaseSucceededEvent: " + purchase);
    }


    void purchaseFailedEvent(string error)
    {
        UnityEngine.Debug.Log("GH:purchaseFailedEvent: " + error);
    }


    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        UnityEngine.Debug.Log("GH:=========consumePurchaseSucceededEvent: " + purchase);
    }


    void consumePurchaseFailedEvent(string error)
    {
        UnityEngine.Debug.Log("GH:=========consumePurchaseFailedEvent: " + error);
    }
    
    /// <summary>
    /// Sends every unconsumed purchase for verification with the test flag at 0. A success only
    /// consumes the product, while a failure goes to the shared handler, which rewards it. All
    /// requests are sent in the first step, since the coroutine ends right after the loop.
    /// </summary>
    IEnumerator RestoreReceipts(List<GooglePurchase> purchases)
    {
        foreach (GooglePurchase p in purchases)
        {
            Debug.Log("IAP: Attempting to process order " + p.orderId);
            WebModel.instance.VerifyReceiptAndroid(p.orderId, p.productId, GameModel.instance.playerModel.playerInfo.deviceID, p.originalJson, p.signature, 
                0, RestoreReceiptSuccessfulHandler, VerifyReceiptFailedfulHander, p.productId);
        }
        yield break;
    }
    
    /// <summary>
    /// Consumes the product named in the response whenever that id is present, whatever the
    /// verification result; it grants no reward.
    /// </summary>
    private void RestoreReceiptSuccessfulHandler(Dictionary<string, object> iResult, object iSenderID)
    {
        Debug.LogError("alex finish this up!");
    	string productID = GHTool.GetStringFromDict(WebModel.field_product_id, iResult);
    	int result = GHTool.GetIntFromDict(WebModel.field_verification_result, iResult);
    	
    	if (productID != null)
        {
		    Debug.Log("IAP: Product " + productID + " consumed, result: " + result);
            GoogleIAB.consumeProduct(productID);
        }
    }
    #endregion

    #region AMAZON

    //Verify amazon receipts
    private void VerifyAmazonIAP(AmazonReceipt receipt)
    {
        Debug.Log("Verifying Amazon IAP Receipt...");
        int packageTest = 0;
        if (GameModel.isTestMode)
        {
            packageTest = 1;
        }
        
        WebModel.instance.VerifyReceiptAmazon(receipt.token, receipt.sku, amzUserIdentity, string.Empty, string.Empty, packageTest, 
            VerifyReceiptSuccessfulHander, VerifyReceiptFailedfulHander, receipt.sku);
    }

    #region Handlers
    private void itemDataRequestFailedEventAmazon()
    {
        print("Amazon data request failed");
    }

    /// <summary>
    /// Records each available SKU so PurchaseIAP can check that a SKU is available before sending a
    /// request.
    /// </summary>
    private void itemDataRequestFinishedEventAmazon(List<string> unavailableSKUs, List<AmazonItem> availableSKUs)
    {
        print("Amazon data request finished");
        print("Amazon SKUs available: " + availableSKUs.Count);
        
        string avSKU = "Available SKUs: ";
        foreach (AmazonItem amz in availableSKUs)
        {
            avSKU += amz.sku + ", ";
            amazonIAPAvailable.Add(amz.sku);
        }
        print(avSKU);
    }

    private void purchaseFailedEventAmazon(string reason)
    {
        print("Amazon purchase event failed: " + reason);
    }

    /// <summary>
    /// A successful Amazon purchase goes straight to server verification.
    /// </summary>
    private void purchaseSuccessfulEventAmazon(AmazonReceipt receipt)
    {
        print("Amazon purchase successful: " + receipt);
        VerifyAmazonIAP(receipt);
    }

    private void purchaseUpdatesRequestFailedEventAmazon()
    {
        print("Amazon update request failed");
    }

    private void purchaseUpdatesRequestSuccessfulEventAmazon(List<string> revokedSKUs, List<AmazonReceipt> receipts)
    {
        print("Amazon receipts available - " + receipts.Count);
    }

    private void onSdkAvailableEventAmazon(bool available)
    {
        print("Amazon debug mode: " + available);
    }

    /// <summary>
    /// Stores the Amazon user id; PurchaseIAP needs it to be non-empty.
    /// </summary>
    private void onGetUserIdResponseEventAmazon(string userId)
    {
        print("Amazon get user id: " + userId);
        amzUserIdentity = userId;
    }
    #endregion

    /// <summary>
    /// Waits one second, then asks Amazon about every product id filled in by InitIAPProducts.
    /// </summary>
    private IEnumerator AmazonIAPInit()
    {
        yield return new WaitForSeconds(1);
        print("GH: Getting all Amazon SKU information...");
        AmazonIAP.initiateItemDataRequest(allIAPProductIdentifiers);
    }
    #endregion
}
