/// <summary>
/// An ad network component on the Advertisement_Manager's GameObject, named in its AdManagers list.
/// </summary>
public interface IAdManager
{
	bool InterstitialIsReady();

	void ShowInterstitial();
}
