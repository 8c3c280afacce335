/*
 * Keeps one persistent ad controller alive across scenes, reads network shares and a remote
 * interstitial switch, and routes ad requests to network components on the same GameObject found
 * by type name. Awake starts both downloads, Start enables only the components whose share is
 * above zero, and ShowInterstitial asks the shared distribution for the next index and shows that
 * network's ad if it is ready. The interstitial switch is rechecked every ten minutes and mirrored
 * to the NoAds PlayerPrefs key, which Start reads. Rewarded videos bypass the distribution and go
 * through HeyZapManager.
 */
using System.Collections;
using UnityEngine;

namespace CalnoTec
{
    /// <summary>
    /// This Singleton Manager Takes Care of trigering the turn to pick the next IAdManager
    /// and once it has chosen it, it calls the IAdManager function associated to show an IAdManager.
    /// </summary>
    public class Advertisement_Manager : MonoBehaviour
    {
        /// <summary>
        /// Signature of the caller's reward handler; ShowRewardedAds adapts it to HeyZapManager's
        /// hide event.
        /// </summary>
        public delegate void RewardedAdsCallbackListener();

        private static Advertisement_Manager instance;

        [Header("INTERSTITIAL SETTINGS")]
        [Space] 
        [SerializeField]
        [Tooltip("Value from server takes precedence")]
        private bool enableInterstitial;
        public int startShowAdsAtLevel = 0;
        [SerializeField]
        private bool enableInterstitialVideoAds;
        [SerializeField]
        private int videoAdsEvery;
        private int interstitialShowed;          
        
        [Header("BANNER SETTINGS")]        
        [SerializeField]
        private bool enableBanner;
        
        [Header("REWARDED VIDEO SETTINGS")]        
        [SerializeField]
        private bool enableRewardedVideo;

        [Header("ADS NETWORKS")]
        [Space]
        [SerializeField] private string[] AdManagers;
        [SerializeField]
        private AdManagerChooser AdManagerChooser;

        public RewardEventHandler RewardReceived;
        private HeyZapManager.OnVideoHide currentCallback;

        public static Advertisement_Manager Instance
        {
            get { return instance; }
        }

        public bool EnableInterstitial
        {
            get { return enableInterstitial; }
        }
        
        public bool EnableInterstitialVideoAds
        {
            get { return enableInterstitialVideoAds; }
        }

        public int InterstitialShowed
        {
            get { return interstitialShowed; }
            set { interstitialShowed = value; }
        }
        
        public bool EnableBanner
        {
            get { return enableBanner; }
        }

        public bool EnableRewardedVideo
        { get { return enableRewardedVideo; } }

        private void Awake()
        {
            // if the singleton hasn't been initialized yet
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            StartCoroutine(AdManagerChooser.ReadADManagerDistribution());
            StartCoroutine(ReadGameParameters());
        }

        public IEnumerator ReadGameParameters()
        {
            while (true) {
                WWWForm form = new WWWForm ();
                form.AddField ("appID", AdManagerChooser.AppID);
                WWW www = new WWW ("http://www.ads-backend.example/installs/gameParameters.php", form);
                yield return www;
                var ads = string.Empty;
                var interstitialField = "NIL";
                if (!string.IsNullOrEmpty (www.error)) {
                    Debug.Log (www.error);
                } else {
                    string[] fields = { "|" };
                    string[] values = www.text.Split (fields, System.StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length > 0) {
                        ads = values [0];
                    }
                    if (values.Length > 1) {
                        interstitialField = values [1];
                    }
                }
                // The flag is reset to off before every parse, so a failed request, a missing
                // second field or any value other than 1 turns interstitials off until the next
                // successful poll.
                PlayerPrefs.SetInt ("NoAds", 1);
                enableInterstitial = false;
                if (!interstitialField.Equals ("NIL")) {
                    int interstitialFlag;
                    if (int.TryParse (interstitialField, out interstitialFlag) && interstitialFlag == 1) {
                        PlayerPrefs.SetInt ("NoAds", 0);
                        enableInterstitial = true;
                    }
                } 
                // A real-time wait, so the 600-second poll interval is not stretched or paused by
                // Time.timeScale.
                yield return new WaitForSecondsRealtime(600f);
            }
        }

        private void Start()
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so on a first launch the inspector
            // value of enableInterstitial is kept.
            if (PlayerPrefs.GetInt("NoAds") == 1)
            {
                enableInterstitial = false;
            }

            for (int i = 0; i < AdManagers.Length; i++)
            {
                // Proportion needs at least as many entries as AdManagers, and every name must
                // resolve to a component, or this loop throws.
                var adManager = GetComponent(AdManagers[i]) as MonoBehaviour;
                adManager.enabled = AdManagerChooser.AdDistribution.Proportion[i] > 0;
            }
            // Regenerated from whatever Proportion holds at this moment; the download coroutine
            // regenerates it again once its reply is parsed.
            this.AdManagerChooser.AdDistribution.GenerateDistribution();
            
        }

        public void ShowInterstitial(int currentLevel)
        {
            if (enableInterstitial)
            {
                // A startShowAdsAtLevel of 0 means every level; with 3, level 2 is skipped and
                // level 3 onward shows ads.
                if (startShowAdsAtLevel == 0 || currentLevel >= startShowAdsAtLevel)
                {
                    int nextPart = AdManagerChooser.AdDistribution.nextIndex();
                    if (nextPart >= 0 && nextPart < AdManagers.Length)
                    {
                        Debug.Log("Advertisement Manager : ShowAds");
                        IAdManager nextManager = GetComponent(AdManagers[nextPart]) as IAdManager;
                        if (nextManager != null)
                        {
                            // When the chosen network has nothing ready, no other network is tried
                            // and this call shows nothing.
                            if (nextManager.InterstitialIsReady())
                            {
                                nextManager.ShowInterstitial();
                            }
                        }
                        else
                        {
                            Debug.Log("Advertisement Manager : Manager is null");
                        }
                    }
                }
            }
        }

        public void ShowRewardedAds(RewardedAdsCallbackListener callback)
        {
            if (this.enableRewardedVideo)
            {
                currentCallback = new HeyZapManager.OnVideoHide(callback.Invoke);
                // Assignment replaces any earlier handler, so only the most recent caller is
                // notified when the video hides.
                HeyZapManager.Instance.onVideoHide = currentCallback;
                HeyZapManager.Instance.ShowRewardedAds();
            }
        }

        public bool IsRewardedAdReady()
        {
            // Asks Heyzap directly, without checking enableRewardedVideo.
            return Heyzap.HZIncentivizedAd.IsAvailable();
        }
    }
}
