using System.Collections.Generic;
using UnityEngine;
using Calnotec;

public class Analytics_Manager : MonoBehaviour
{
    private static Analytics_Manager instance;
    public static Analytics_Manager Instance
    {
        get { return instance; }
    }

    [SerializeField]
    private bool enableFirebaseAnalytics;
    [SerializeField]
    private bool enableFacebookAnalytics;

    [SerializeField]
    private bool enableRateTracking;
    [SerializeField]
    private bool enableFBLoginTracking;
    [SerializeField]
    private bool enableFBInvitationTracking;
    [SerializeField]
    private bool enableFBShareTracking;
    [SerializeField]
    private bool enableLevelProgresionTracking;
    [SerializeField]
    private List<int> levelsToTrack;
    [SerializeField]
    private bool enableVideoRewardedTracking;
    [SerializeField]
    private bool enableFirstInAppTracking;
    [SerializeField]
    private bool enableInAppTracking;
    [SerializeField]
    private bool enableShowShopTracking;
    [SerializeField]
    private bool enableSpendedCoinsTracking;
    [SerializeField]
    private bool enableObtainedCoinsTracking;
    [SerializeField]
    private bool enableInterstitialTracking;
    [SerializeField]
    private bool enableSkippedLevelTracking;
    [SerializeField]
    private bool enableMovesAddedTracking;
    [SerializeField]
    private bool enableBoosterPackTracking;
    [SerializeField]
    private bool enableTrackSpinShowed;
    [SerializeField]
    private bool enableFreeSpinUsedTracking;
    [SerializeField]
    private bool enablePaySpinUsedTracking;
    [SerializeField]
    private bool enableClickInterstitialTracking;
    [SerializeField]
    private bool enableCrossPromoClickedTracking;
    [SerializeField]
    private bool enableCrossPromoShowedTracking;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    // Rate
    public void TrackRate(bool rewardEnabled)
    {
        bool enable = false;
#if ENABLE_RATE_REWARD
        enable = true;
#endif
        if (enableRateTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackRate(rewardEnabled);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackRate(enable);
        }
    }

    public void TrackNewRate()
    {
        if (enableRateTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackNewRate();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackNewRate();
        }
    }

    // FB
    public void TrackFBLogin()
    {
        if (enableFBLoginTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackSNLogin("FB");
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackFBLogin();
        }
    }

    public void TrackFBInvitation(int friendsInvited, int friendsInList, bool cancelled)
    {
        if (enableFBInvitationTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackSNInvitation(friendsInvited, friendsInList, cancelled, "FB");
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackFBInvitation(friendsInvited, friendsInList, cancelled);
        }
    }

    public void TrackFBShare(bool cancelled)
    {
        if (enableFBShareTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackSNShare(cancelled, "Game", "FB");
            if (enableFacebookAnalytics)
            { }
        }
    }
    // FB

    public void TrackLevelProgresion(int level)
    {
        if (enableLevelProgresionTracking)
        {
            foreach (var lev in levelsToTrack)
            {
                if ((level == lev) && (!PlayerPrefs.HasKey("Level" + level + "Tracked")))
                {
                    if (enableFirebaseAnalytics)
                        GHAnalytics.TrackLevelProgression(level);
                    if (enableFacebookAnalytics)
                        FBAnalytics_Manager.Instance.TrackLevelProgresion(level);
                    PlayerPrefs.SetInt("Level" + level + "Tracked", 1);
                    PlayerPrefs.Save();
                }
            }
        }
    }

    public void TrackVideoReward(string rewardType, bool complete)
    {
        if (enableVideoRewardedTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackVideoReward(rewardType, complete);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackVideoReward(complete);
        }
    }

    public void TrackInterstitial()
    {
        if (enableInterstitialTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackInterstitial();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackInterstitial();
        }
    }

    public void TrackPurchase(OnePF.Purchase purchase, string shopID)
    {
        if (enableInAppTracking)
        {
            if (enableFacebookAnalytics)
            {
                if (purchase.Sku == StoreSettings.Instance.Packages[0].Sku)
                    FBAnalytics_Manager.Instance.TrackPurchase(StoreSettings.Instance.Packages[0].Sku, StoreSettings.Instance.Packages[0].Price);
                else if (purchase.Sku == StoreSettings.Instance.Packages[1].Sku)
                    FBAnalytics_Manager.Instance.TrackPurchase(StoreSettings.Instance.Packages[1].Sku, StoreSettings.Instance.Packages[1].Price);
                else if (purchase.Sku == StoreSettings.Instance.Packages[2].Sku)
                    FBAnalytics_Manager.Instance.TrackPurchase(StoreSettings.Instance.Packages[2].Sku, StoreSettings.Instance.Packages[2].Price);
                else if (purchase.Sku == StoreSettings.Instance.Packages[3].Sku)
                    FBAnalytics_Manager.Instance.TrackPurchase(StoreSettings.Instance.Packages[3].Sku, StoreSettings.Instance.Packages[3].Price);
                else if (purchase.Sku == StoreSettings.Instance.Packages[4].Sku)
                    FBAnalytics_Manager.Instance.TrackPurchase(StoreSettings.Instance.Packages[4].Sku, StoreSettings.Instance.Packages[4].Price);
            }

            for (int i = 0; i < StoreSettings.Instance.Packages.Count; i++)
            {
                if (purchase.Sku == StoreSettings.Instance.Packages[i].Sku)
                {
                    AppsFlyerManager.TrackPurchase(purchase.Sku, StoreSettings.Instance.Packages[i].Price);
                    break;
                }
            }
        }
    }

    public void TrackShowedShop()
    {
        if ((enableShowShopTracking) && (!PlayerPrefs.HasKey("ShopShowed")))
        {
            PlayerPrefs.SetInt("ShopShowed", 1);
            PlayerPrefs.Save();
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackShowShop();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackShowedShop();
        }

    }

    public void TrackShowedFreeShop()
    {
        if ((enableShowShopTracking) && (!PlayerPrefs.HasKey("FreeShopShowed")))
        {
            PlayerPrefs.SetInt("FreeShopShowed", 1);
            PlayerPrefs.Save();
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackShowFreeShop();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackShowedFreeShop();
        }

    }

    public void TrackFirstInApp()
    {
        if (enableFirstInAppTracking)
        {
            if (enableFirebaseAnalytics || enableFacebookAnalytics)
            {
                if (!PlayerPrefs.HasKey("FirstInapp"))
                {
                    PlayerPrefs.SetInt("FirstInapp", 1);
                    PlayerPrefs.Save();
                    if (enableFirebaseAnalytics)
                        GHAnalytics.TrackFirstInApp();
                    if (enableFacebookAnalytics)
                        FBAnalytics_Manager.Instance.TrackFirstPurchase();
                }
            }
        }
    }

    public void TrackSpendedCoins(string item, string currencyName, int currencyAmount)
    {
        if (enableSpendedCoinsTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackSpendVirtualCurrency(item, currencyName, currencyAmount);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackSpendedCoins(currencyAmount);
        }
    }

    public void TrackObtainedCoins(string currencyName, int currencyAmount)
    {
        if (enableObtainedCoinsTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackObtainVirtualCurrency(currencyName, currencyAmount);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackObtainedCoins(currencyAmount);
        }
    }

    public void TrackLevelSkipped(int level)
    {
        if (enableSkippedLevelTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackSkipLevel(level);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackLevelSkipped();
        }
    }
    public void TrackMovesAdded()
    {
        if (enableMovesAddedTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackAddMoves();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackMovesAdded();
        }
    }
    public void TrackMovesAddedDeclined(int stacks)
    {
        if (enableMovesAddedTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackAddMovesDeclined(stacks);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackMovesAddedDeclined(stacks);
        }
    }
    public void TrackSecondsAdded()
    {
        if (enableMovesAddedTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackAddSeconds();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackAddSeconds();
        }
    }
    public void TrackSecondsAddedDeclined(int stacks)
    {
        if (enableMovesAddedTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackAddSecondsDeclined(stacks);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackAddSecondsDeclined(stacks);
        }
    }

    public void TrackBoosterPack(string key, int amount)
    {
        if (enableBoosterPackTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackBoosterPack(key);
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackBoosterPack(amount);
        }
    }

    public void TrackSpinShowed()
    {
        if ((enableTrackSpinShowed) && (!PlayerPrefs.HasKey("SpinShowed")))
        {
            PlayerPrefs.SetInt("SpinShowed", 1);
            PlayerPrefs.Save();
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackShowSpin();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackSpinShowed();
        }

    }

    public void TrackFreeSpinUsed()
    {
        if (enableFreeSpinUsedTracking)
        {
            if (enableFirebaseAnalytics)
                GHAnalytics.TrackFreeSpinUsed();
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackFreeSpinUsed();
        }
    }

    public void TrackPaySpinUsed()
    {
        if (enablePaySpinUsedTracking)
        {
            if (enableFirebaseAnalytics)
            { }
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackPaySpinUsed();
        }
    }

    public void TrackClickInterstitial()
    {
        if (enableClickInterstitialTracking)
        {
            if (enableFirebaseAnalytics)
            { }
            if (enableFacebookAnalytics)
            { }
        }
    }

    public void TrackCrossPromoBannerClicked(int scene)
    {
        if (enableCrossPromoClickedTracking)
        {
            if (enableFirebaseAnalytics)
            { }
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackCrossPromoBannerClicked(scene);
        }
    }

    public void TrackCrossPromoShowed(int scene)
    {
        if (enableCrossPromoShowedTracking)
        {
            if (enableFirebaseAnalytics)
            { }
            if (enableFacebookAnalytics)
                FBAnalytics_Manager.Instance.TrackCrossPromoShowed(scene);
        }
    }
}
