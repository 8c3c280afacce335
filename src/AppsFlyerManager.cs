/*
 * Sends in-app purchase revenue to AppsFlyer when the inspector flag is on. Start copies the
 * serialized flag into a static field, so the static TrackPurchase does nothing until this
 * component's Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyerManager : MonoBehaviour 
{
    [SerializeField]
    [Tooltip("Enable to capture in-app purchases in the AppsFlyer dashboard.")]
    private bool enableEvents;
    private static bool enableAppsflyerAnalytics = false;

    void Start()
    {
        enableAppsflyerAnalytics = enableEvents;
        if (enableAppsflyerAnalytics)
        {
            AppsFlyer.setAppID("YOUR_APP_ID");
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        }
    }

    public static void TrackPurchase(string sku, float revenue, string currency = "USD", int quantity = 1)
    {
        if (enableAppsflyerAnalytics)
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_content_type", sku);
            eventValues.Add("af_currency", currency);
            // float.ToString follows the device's current culture, so a revenue of 4.99 may be
            // sent as "4,99" on some locales.
            eventValues.Add("af_revenue", revenue.ToString());
            eventValues.Add("af_quantity", quantity.ToString());
            AppsFlyer.trackRichEvent("af_purchase", eventValues);
        }
    }
}
