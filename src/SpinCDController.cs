using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map's spin button (object "Spin_Button"): counts down to the next free spin of the fortune
/// wheel, 24 hours after the last one.
/// </summary>
public class SpinCDController : MonoBehaviour
{
	public Text timerText;

	private DateTime nextFreeTime;

	void Start()
	{
		SetNextFreeTime();
	}

	public void SetNextFreeTime()
	{
		// No free spin yet: the first one is free at once.
		nextFreeTime = PlayerPrefs.HasKey("LastFreeTurnTimeTicks")
			? new DateTime(Convert.ToInt64(PlayerPrefs.GetString("LastFreeTurnTimeTicks"))).AddHours(24)
			: DateTime.MinValue;
	}

	void Update()
	{
		TimeSpan left = nextFreeTime - DateTime.Now;
		timerText.text = left > TimeSpan.Zero ? string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds) : "Free spin!";
	}
}
