/*
 * Buying runs through OpenIAB: Buy starts the purchase of a package by its SKU, and the success
 * event, heard only while the popup is enabled, adds the seeds of the package with that SKU
 * through BerryStoreAssistant and reports the purchase when an Analytics_Manager exists. A failure
 * is only logged. ClosePopup triggers the close animation and destroys the popup after a 0.3
 * second wait.
 */
using System.Collections;
using OnePF;
using UnityEngine;

/// <summary>
/// Sells the StoreSettings packages through the store's billing; a paid package gives its seeds.
/// </summary>
public class ShopPopup : MonoBehaviour
{
	public Animator popupAnimator;

	void OnEnable()
	{
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
	}

	void OnDisable()
	{
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
	}

	public void Buy(int index)
	{
		OpenIAB.purchaseProduct(StoreSettings.Instance.Packages[index].Sku);
	}

	void OnPurchaseSucceeded(Purchase purchase)
	{
		foreach (StoreSettings.Package package in StoreSettings.Instance.Packages)
		{
			// Every package with a matching SKU pays, so two packages sharing one SKU both add
			// their amounts.
			if (package.Sku == purchase.Sku)
			{
				BerryStoreAssistant.main.Purchase(0, "seed", package.Amount);
			}
		}
		if (Analytics_Manager.Instance != null)
		{
			Analytics_Manager.Instance.TrackFirstInApp();
			Analytics_Manager.Instance.TrackPurchase(purchase, "Shop");
		}
	}

	void OnPurchaseFailed(int errorCode, string error)
	{
		Debug.Log("Purchase failed: " + error);
	}

	public void ClosePopup()
	{
		if (popupAnimator)
			popupAnimator.SetTrigger("Close");
		StartCoroutine(DestroyRoutine(0.3f));
	}

	private IEnumerator DestroyRoutine(float waitTime)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));
		Destroy(gameObject);
	}
}
