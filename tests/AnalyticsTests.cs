/*
 * Drives the Analytics_Manager singleton directly and checks the Firebase, Facebook and AppsFlyer
 * lines it prints. Each event is expected to respect its enable flags. Once-only events must
 * appear a single time, and purchases must reach AppsFlyer as string fields.
 */
using OnePF;
using UnityEngine;
using Xunit;

public class AnalyticsTests
{
	[Fact]
	public void EventsReachFirebaseAndFacebookByTheFlags()
	{
		using (Game game = new Game())
		{
			Analytics_Manager.Instance.TrackFBLogin();
			Assert.Contains("Firebase: SNLogin network=FB", game.Output);
			Assert.Contains("Facebook: event \"FB Login\" value=1", game.Output);
			// The "set" command switches a field of the named object, turning Firebase off while
			// Facebook keeps logging.
			game.Run("set Analytics_Manager Analytics_Manager.enableFirebaseAnalytics False");
			Analytics_Manager.Instance.TrackObtainedCoins("Gems Login", 50);
			Assert.DoesNotContain("Firebase: ObtainVirtualCurrency", game.Output);
			Assert.Contains("Facebook: event \"Obtained Coins\" value=50", game.Output);
			game.Run("set Analytics_Manager Analytics_Manager.enableObtainedCoinsTracking False");
			Analytics_Manager.Instance.TrackObtainedCoins("Gems Login", 7);
			Assert.DoesNotContain("value=7", game.Output);
		}
	}

	[Fact]
	public void OnceOnlyEventsAreTrackedOnce()
	{
		using (Game game = new Game())
		{
			// Every call runs twice, yet each once-only event is expected once. Level 6 is
			// expected never to be logged at all.
			for (int i = 0; i < 2; i++)
			{
				Analytics_Manager.Instance.TrackShowedShop();
				Analytics_Manager.Instance.TrackSpinShowed();
				Analytics_Manager.Instance.TrackFirstInApp();
				Analytics_Manager.Instance.TrackLevelProgresion(5);
				Analytics_Manager.Instance.TrackLevelProgresion(6);
			}
			Assert.Equal(1, game.Count("Firebase: ShowShop"));
			Assert.Equal(1, game.Count("Firebase: ShowSpin"));
			Assert.Equal(1, game.Count("Firebase: FirstInApp"));
			Assert.Equal(1, game.Count("Firebase: LevelProgression level=5"));
			Assert.Equal(0, game.Count("level=6"));
		}
	}

	[Fact]
	public void PurchasesGoToAppsFlyerAsStringsOnlyWhenEnabled()
	{
		using (Game game = new Game())
		{
			Analytics_Manager.Instance.TrackPurchase(new Purchase("seeds_2"), "Shop");
			Assert.Contains("Facebook: purchase 1.99 USD PackageName=seeds_2", game.Output);
			Assert.Contains("af_content_type=seeds_2", game.Output);
			// The expected revenue is built with float.ToString, so it matches the current
			// culture's decimal mark.
			Assert.Contains("af_revenue=" + 1.99f.ToString(), game.Output);
			Assert.Contains("af_quantity=1", game.Output);
			// After a second AppsFlyerManager is added and a frame runs, a static purchase call is
			// expected to log nothing.
			new GameObject("AnotherAppsFlyer").AddComponent<AppsFlyerManager>();
			game.Frames(0.1f);
			AppsFlyerManager.TrackPurchase("seeds_3", 2.99f);
			Assert.DoesNotContain("seeds_3", game.Output);
		}
	}
}
