/*
 * Wraps Firebase Analytics. Each static method logs one event with a fixed name through
 * FirebaseAnalytics.LogEvent, passing its arguments as parameters of the same names. The methods
 * keep no state and return nothing, so a caller only chooses which event fires and with what
 * values.
 */
using Firebase.Analytics;

namespace Calnotec
{
	/// <summary>
	/// Firebase side of Analytics_Manager: each call logs one event named after it, its arguments
	/// as parameters.
	/// </summary>
	public static class GHAnalytics
	{
		public static void TrackRate(bool rewardEnabled)
		{
			// Bools are passed as strings from ToString, so the event carries the text True or
			// False rather than a number.
			FirebaseAnalytics.LogEvent("Rate", new Parameter("rewardEnabled", rewardEnabled.ToString()));
		}

		public static void TrackNewRate()
		{
			// Events without arguments log only their name.
			FirebaseAnalytics.LogEvent("NewRate");
		}

		public static void TrackSNLogin(string network)
		{
			FirebaseAnalytics.LogEvent("SNLogin", new Parameter("network", network));
		}

		public static void TrackSNInvitation(int friendsInvited, int friendsInList, bool cancelled, string network)
		{
			// Ints use the numeric Parameter overload. For 3 of 40 listed friends invited without
			// cancelling, the event carries 3, 40, False and the network name.
			FirebaseAnalytics.LogEvent("SNInvitation", new Parameter("friendsInvited", friendsInvited), new Parameter("friendsInList", friendsInList),
				new Parameter("cancelled", cancelled.ToString()), new Parameter("network", network));
		}

		public static void TrackSNShare(bool cancelled, string content, string network)
		{
			FirebaseAnalytics.LogEvent("SNShare", new Parameter("cancelled", cancelled.ToString()), new Parameter("content", content), new Parameter("network", network));
		}

		public static void TrackLevelProgression(int level)
		{
			FirebaseAnalytics.LogEvent("LevelProgression", new Parameter("level", level));
		}

		public static void TrackVideoReward(string rewardType, bool complete)
		{
			// complete follows the same string rule as the other bool parameters.
			FirebaseAnalytics.LogEvent("VideoReward", new Parameter("rewardType", rewardType), new Parameter("complete", complete.ToString()));
		}

		public static void TrackInterstitial()
		{
			FirebaseAnalytics.LogEvent("Interstitial");
		}

		public static void TrackShowShop()
		{
			FirebaseAnalytics.LogEvent("ShowShop");
		}

		public static void TrackShowFreeShop()
		{
			FirebaseAnalytics.LogEvent("ShowFreeShop");
		}

		public static void TrackFirstInApp()
		{
			FirebaseAnalytics.LogEvent("FirstInApp");
		}

		public static void TrackSpendVirtualCurrency(string item, string currencyName, int currencyAmount)
		{
			// Item and currency names go as strings and the amount as a number.
			FirebaseAnalytics.LogEvent("SpendVirtualCurrency", new Parameter("item", item), new Parameter("currencyName", currencyName), new Parameter("currencyAmount", currencyAmount));
		}

		public static void TrackObtainVirtualCurrency(string currencyName, int currencyAmount)
		{
			FirebaseAnalytics.LogEvent("ObtainVirtualCurrency", new Parameter("currencyName", currencyName), new Parameter("currencyAmount", currencyAmount));
		}

		public static void TrackSkipLevel(int level)
		{
			FirebaseAnalytics.LogEvent("SkipLevel", new Parameter("level", level));
		}

		public static void TrackAddMoves()
		{
			FirebaseAnalytics.LogEvent("AddMoves");
		}

		public static void TrackAddMovesDeclined(int stacks)
		{
			// stacks is logged as a number, unlike the bool flags in the other events.
			FirebaseAnalytics.LogEvent("AddMovesDeclined", new Parameter("stacks", stacks));
		}

		public static void TrackAddSeconds()
		{
			FirebaseAnalytics.LogEvent("AddSeconds");
		}

		public static void TrackAddSecondsDeclined(int stacks)
		{
			FirebaseAnalytics.LogEvent("AddSecondsDeclined", new Parameter("stacks", stacks));
		}

		public static void TrackBoosterPack(string key)
		{
			FirebaseAnalytics.LogEvent("BoosterPack", new Parameter("key", key));
		}

		public static void TrackShowSpin()
		{
			FirebaseAnalytics.LogEvent("ShowSpin");
		}

		public static void TrackFreeSpinUsed()
		{
			FirebaseAnalytics.LogEvent("FreeSpinUsed");
		}
	}
}
