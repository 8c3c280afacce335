/*
 * Turns game events into Facebook app events through FB.LogAppEvent and FB.LogPurchase.
 * Analytics_Manager reaches it through the static Instance and calls it only when its Facebook
 * flag and the matching event flag are both set. Most methods log one event with a value of 1, so
 * the dashboard sums them into counts, while the coin methods sum the amount passed in. Several
 * methods build the event name from a number, so each distinct level, stack count, pack size or
 * scene appears as its own event.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FBAnalytics_Manager : MonoBehaviour 
{
    /// <summary>
    /// Set by the first Awake and read through Instance; it stays null until an object with this
    /// component has woken, so callers that reach Instance earlier get null.
    /// </summary>
    private static FBAnalytics_Manager instance;
    public static FBAnalytics_Manager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// A duplicate removes only this component, and its GameObject is not kept across scene
    /// loads.
    /// </summary>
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

    // Rates
    public void TrackRate(bool enableReward)
    {
        // Analytics_Manager passes true here only in builds with ENABLE_RATE_REWARD, not its own
        // rewardEnabled argument.
        if (enableReward)
        {
            FB.LogAppEvent(
                "Game Rated (Rewarded)",
                valueToSum: 1,
                parameters: null
            );
        }
        else
        {
            FB.LogAppEvent(
                "Game Rated",
                valueToSum: 1,
                parameters: null
            );
        }
    }

    public void TrackNewRate()
    {
        FB.LogAppEvent(
                "New Rate",
                valueToSum: 1,
                parameters: null
            );
    }

    // FB
    public void TrackFBLogin()
    {
        FB.LogAppEvent(
            "FB Login",
            valueToSum: 1,
            parameters: null
        );
    }

    public void TrackFBInvitation(int friendsInvited, int friendsInList, bool cancelled)
    {
        // A cancelled dialog logs only "Invitation Cancelled", and the friend counts are ignored.
        if (!cancelled)
        {
            // Inviting every listed friend, e.g. 5 of 5, counts as a full invitation; 3 of 5 takes
            // the else branch. Either way "Friends Invited" sums the friends reached, so its total
            // is the overall invite count.
            if (friendsInvited == friendsInList)
            {
                FB.LogAppEvent(
                    "Full Invitation",
                    valueToSum: 1,
                    parameters: null
                );

                // In this branch friendsInvited equals friendsInList, so summing either gives the
                // same value.
                FB.LogAppEvent(
                    "Friends Invited",
                    valueToSum: friendsInList,
                    parameters: null
                );
            }
            else
            {
                FB.LogAppEvent(
                    "No Full Invitation",
                    valueToSum: 1,
                    parameters: null
                );

                FB.LogAppEvent(
                    "Friends Invited",
                    valueToSum: friendsInvited,
                    parameters: null
                );
            }
        }
        else
        {
            FB.LogAppEvent(
                "Invitation Cancelled",
                valueToSum: 1,
                parameters: null
            );
        }
    }

    // Level progresion

    public void TrackLevelProgresion(int level)
    {
        // The name is "Level" plus the number, e.g. "Level12". Analytics_Manager calls this at
        // most once per listed level, guarded by a PlayerPrefs key.
        FB.LogAppEvent(
        "Level" + level,
         valueToSum: 1,
         parameters: null
         );
    }

    // Video rewarded

    public void TrackVideoReward(bool complete)
    {
        if (complete)
        {
            FB.LogAppEvent(
                "Video Reward Viewed",
                valueToSum: 1,
                parameters: null
            );
        }
        else
        {
            FB.LogAppEvent(
                "Video Reward Cancelled",
                valueToSum: 1,
                parameters: null
            );

        }
    }

    // Interstitial
    public void TrackInterstitial()
    {
        FB.LogAppEvent(
        "Interstitial Showed",
         valueToSum: 1,
         parameters: null
         );
    }

    // Purchases
    public void TrackPurchase(string packageName, float priceAmount)
    {
        // Only the package name travels as a parameter; the price becomes the purchase amount.
        Dictionary<string, object> purchaseParameters = new Dictionary<string, object>();
        purchaseParameters["PackageName"] = packageName;
        // The currency is fixed as USD, so priceAmount is recorded as a dollar amount.
        FB.LogPurchase(
            priceAmount,
            "USD",
            purchaseParameters
            );
    }

    public void TrackFirstPurchase()
    {
        FB.LogAppEvent(
            "FirstPurchase",
             valueToSum: 1,
             parameters: null
        );
    }

    // Gems

    public void TrackSpendedCoins(int gems)
    {
        // Unlike most events here, the summed value is the amount spent, so the total is coins
        // spent, not the number of spends.
        FB.LogAppEvent(
           "Spended Coins",
           valueToSum: gems,
           parameters: null
       );
    }

    public void TrackObtainedCoins(int gems)
    {
        // Sums the amount obtained, the same way the spent-coins event sums the amount spent.
        FB.LogAppEvent(
        "Obtained Coins",
         valueToSum: gems,
         parameters: null
        );
    }

    // Shop

    public void TrackShowedShop()
    {
        FB.LogAppEvent(
            "Shop Showed",
            valueToSum: 1,
            parameters: null
        );
    }

    public void TrackShowedFreeShop()
    {
        FB.LogAppEvent(
           "Free Shop Showed",
           valueToSum: 1,
           parameters: null
        );
    }

    // Skip Level

    public void TrackLevelSkipped()
    {
        FB.LogAppEvent(
            "Level Skipped",
             valueToSum: 1,
             parameters: null
        );
    }

    // Moves

    public void TrackMovesAdded()
    {
        FB.LogAppEvent(
            "Moves Added",
             valueToSum: 1,
             parameters: null
        );
    }

    public void TrackAddSeconds()
    {
        FB.LogAppEvent(
            "Seconds Added",
             valueToSum: 1,
             parameters: null
        );
    }

    public void TrackMovesAddedDeclined(int stacks)
    {
        // Each stack value makes its own event name, e.g. stacks 2 gives "Add Moves Declined Stack
        // 2", and each event counts 1.
        FB.LogAppEvent(
            "Add Moves Declined Stack " + stacks,
             valueToSum: 1,
             parameters: null
        );
    }

    public void TrackAddSecondsDeclined(int stacks)
    {
        FB.LogAppEvent(
           "Add Seconds Declined Stack " + stacks,
            valueToSum: 1,
            parameters: null
       );
    }

    public void TrackBoosterPack(int amount)
    {
        // The pack size goes into the name, not the summed value, so packs of 3 and 5 are counted
        // as separate events.
        FB.LogAppEvent(
            "Get Booster Pack " + amount,
             valueToSum: 1,
             parameters: null
        );
    }

    // Spin
    public void TrackSpinShowed()
    {
        FB.LogAppEvent(
            "Spin Showed",
             valueToSum: 1,
             parameters: null
        );
    }

    public void TrackPaySpinUsed()
    {
        FB.LogAppEvent(
            "Pay Spin Used",
             valueToSum: 1,
             parameters: null
        );
    }

    public void TrackFreeSpinUsed()
    {
        FB.LogAppEvent(
            "Free Spin Used",
             valueToSum: 1,
             parameters: null
        );
    }

    // Interstitial
    public void TrackClickInterstitial()
    {
        FB.LogAppEvent(
            "Interstitial Clicked",
             valueToSum: 1,
             parameters: null
        );
    }

    public void TrackCrossPromoBannerClicked(int scene)
    {
        // The scene number is part of the event name, so clicks in each scene are counted apart.
        FB.LogAppEvent(
        "CrossPromo Clicked in Scene " + scene,
         valueToSum: 1,
         parameters: null
        );
    }

    public void TrackCrossPromoShowed(int scene)
    {
        // Showings are split by scene the same way as the clicks above.
        FB.LogAppEvent(
        "CrossPromo Showed in Scene " + scene,
         valueToSum: 1,
         parameters: null
        );
    }

}
