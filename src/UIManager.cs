using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the map's popups from their prefabs. Lives on the object named "UIManager".
/// </summary>
public class UIManager : MonoBehaviour
{
	public GameObject freeCoinsPopupPrefab;
	public GameObject shopPopupPrefab;
	public GameObject inviteFriendsPopupPrefab;
	public Text spinPriceText;

	public void ShowFreeShop()
	{
		Instantiate(freeCoinsPopupPrefab);
	}

	public void ShowShopPopup()
	{
		Instantiate(shopPopupPrefab);
	}

	public void ShowInviteFriendsPopup()
	{
		Instantiate(inviteFriendsPopupPrefab);
	}

	/// <summary>
	/// Shows the fortune wheel's last prize.
	/// </summary>
	public void ShowSpinPrice()
	{
		spinPriceText.text = "+" + FortuneWheelManager.LastAwardCoins;
		spinPriceText.gameObject.SetActive(true);
	}
}
