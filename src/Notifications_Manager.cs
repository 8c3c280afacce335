/*
 * Keeps one persistent notifications object, destroying duplicates, and initializes
 * UTNotifications on Awake. At Start it schedules two notifications from the inspector list when
 * the EnableNotifications preference is on. Each scheduling call also requires the current level
 * to be at least startAtLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UTNotifications;

public class Notifications_Manager : MonoBehaviour
{
	public static Notifications_Manager instance;

	[SerializeField]
	private int startAtLevel = 10;

	[SerializeField]
	public List<ScheduleNotification> scheduleNotifications = new List<ScheduleNotification>();

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		UTNotifications.Manager.Instance.Initialize(false, 0, false);
		UTNotifications.Manager.Instance.SetNotificationsEnabled(true);
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		// A missing preference counts as enabled and is saved as 1.
		if (!PlayerPrefs.HasKey("EnableNotifications"))
		{
			PlayerPrefs.SetInt("EnableNotifications", 1);
			PlayerPrefs.Save();
		}
		if (PlayerPrefs.GetInt("EnableNotifications") == 1)
		{
			// List entry 1 uses notification id 2 and entry 2 uses id 3, so the list needs at
			// least three entries.
			AddScheduleNotification(1, 2);
			AddScheduleNotification(2, 3);
		}
	}

	public void AddScheduleNotification(int indexScheduleNotification, int id)
	{
		if (LevelProfile.main.level >= startAtLevel && (!PlayerPrefs.HasKey("EnableNotifications") || PlayerPrefs.GetInt("EnableNotifications") == 1))
		{
			UTNotifications.Manager.Instance.ScheduleNotification(scheduleNotifications[indexScheduleNotification].SpawnTime, scheduleNotifications[indexScheduleNotification].Title, scheduleNotifications[indexScheduleNotification].Text, id);
		}
	}

	public void CancellNotifications()
	{
		UTNotifications.Manager.Instance.CancelAllNotifications();
	}
}
