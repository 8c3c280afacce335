// Stand-in for the Heyzap ads SDK: a fetched ad is shown at once; the rewarded video asks on the console whether it was watched to the end.
using System;

namespace Heyzap
{
    public delegate void AdDisplayListener(string state, string tag);

    public static class HeyzapAds
    {
        public static void Start(string publisherId, int options)
        {
            Console.WriteLine("Heyzap: start publisher " + publisherId + " options " + options);
        }
    }

    public static class HZIncentivizedAd
    {
        private static readonly HZAdSlot Slot = new HZAdSlot("rewarded video", true);

        public static void Fetch()
        {
            Slot.Fetch();
        }

        public static bool IsAvailable()
        {
            return Slot.Available;
        }

        public static void Show()
        {
            Slot.Show();
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            Slot.Listener = listener;
        }
    }

    public static class HZInterstitialAd
    {
        private static readonly HZAdSlot Slot = new HZAdSlot("interstitial", false);

        public static void Fetch()
        {
            Slot.Fetch();
        }

        public static bool IsAvailable()
        {
            return Slot.Available;
        }

        public static void Show()
        {
            Slot.Show();
        }

        public static void SetDisplayListener(AdDisplayListener listener)
        {
            Slot.Listener = listener;
        }
    }

    internal class HZAdSlot
    {
        private readonly string kind;
        private readonly bool incentivized;

        public HZAdSlot(string kind, bool incentivized)
        {
            this.kind = kind;
            this.incentivized = incentivized;
        }

        public bool Available { get; private set; }

        public AdDisplayListener Listener { get; set; }

        /// <summary>
        /// Here a fetch succeeds at once, with no loading and no report to the listener, unlike the
        /// Heyzap SDK, where a fetch finishes later and reports through the display listener.
        /// </summary>
        public void Fetch()
        {
            Console.WriteLine("Heyzap: fetch " + kind);
            Available = true;
        }

        public void Show()
        {
            if (!Available)
            {
                Console.WriteLine("Heyzap: no " + kind + " to show");
                Report("failed");
                return;
            }
            Console.WriteLine("Heyzap: show " + kind);
            Available = false;
            Report("show");
            if (incentivized)
            {
                Report(ConsoleDialog.Ask("Heyzap: watch the video to the end? (y/n)") ? "incentivized_result_complete" : "incentivized_result_incomplete");
            }
            Report("hide");
        }

        private void Report(string state)
        {
            if (Listener != null)
            {
                // Every report here carries the tag "default", whichever ad it is about.
                Listener(state, "default");
            }
        }
    }
}
