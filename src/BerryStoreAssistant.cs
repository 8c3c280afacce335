using UnityEngine;

/// <summary>
/// Pays for items in seeds, the game's coins.
/// </summary>
public class BerryStoreAssistant : MonoBehaviour
{
	public static BerryStoreAssistant main;

	void Awake()
	{
		main = this;
	}

	/// <summary>
	/// With at least price seeds, takes price seeds and adds count of the item; count may be
	/// negative. Otherwise nothing changes.
	/// </summary>
	public void Purchase(int price, string item, int count)
	{
		UserProfile profile = ProfileAssistant.main.local_profile;
		if (profile["seed"] < price)
		{
			Debug.Log("Not enough seeds for " + item);
			return;
		}
		profile["seed"] -= price;
		profile[item] += count;
	}
}
