using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game settings from the inspector: the rewarded video's coins and the keep-playing prices.
/// </summary>
public class GHSettings : MonoBehaviour
{
	public static GHSettings Instance;

	public int CoinsVideoRw;
	// Price of the first, second, third... keep-playing offer.
	public List<int> KeepPlayingValues = new List<int>();

	void Awake()
	{
		Instance = this;
	}
}
