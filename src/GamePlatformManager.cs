using UnityEngine;

/// <summary>
/// Rate settings of the store platform.
/// </summary>
public class GamePlatformManager : MonoBehaviour
{
	public static GamePlatformManager Instance;

	public int rateReward;
	public bool enableRateReward;
	public string rateAndroidURL;

	/// <summary>
	/// The popups set PlayerPrefs "GameRated" to 1 when the player rates.
	/// </summary>
	public bool GameRated
	{
		get { return PlayerPrefs.GetInt("GameRated") == 1; }
	}

	void Awake()
	{
		Instance = this;
	}
}
