/*
 * Tracks a repeating reward in PlayerPrefs under two keys prefixed with saveKey: the next unlock
 * date and a flag where 0 means available and 1 means claimed. The constructor seeds both keys on
 * a first run, then runs the date check. Update repeats that check. Once the stored date has
 * passed, the flag is reset and the next unlock date moves forward.
 */
using System;
using UnityEngine;

public class DailyRewardController
{
    string saveKey;
    int daysBetweenRewards;

    public DailyRewardController(string key, int _daysBetweenRewards)
    {
        saveKey = key;
        daysBetweenRewards = _daysBetweenRewards;

        if (IsFirstInstalation)
        {
            LoadDefaultPlayerPrefs();
        }
 
        UpdateDate();
    }

    bool IsFirstInstalation
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so an empty date marks
        // a first run.
        get { return PlayerPrefs.GetString(saveKey + "SavedDay") == string.Empty; }
    }

    bool IsNextRewardDay
    {
        // True once the stored date is strictly earlier than now.
        get { return DateTime.Compare(SavedDate, DateTime.Now) == -1;  }
    }

    public bool IsRewardAvaiableToday
    {
        // A missing key also reads as 0, so the reward counts as available.
        get { return PlayerPrefs.GetInt(saveKey + "IsRewardAvaiableToday") == 0; }
    }

    DateTime SavedDate
    {
        get { return DateTime.Parse(PlayerPrefs.GetString(saveKey + "SavedDay")); }
    }

    public void Update()
    {
        if (IsFirstInstalation)
        {
            LoadDefaultPlayerPrefs();
        }
        else
        {
            UpdateDate();
        }
    }

    void LoadDefaultPlayerPrefs()
    {
        // The date is taken at midnight, so periods count from the start of the day.
        DateTime todayDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        
        PlayerPrefs.SetString(saveKey + "SavedDay", todayDate.ToString());
        PlayerPrefs.SetInt(saveKey + "IsRewardAvaiableToday", 0);
        PlayerPrefs.Save();
    }
    void UpdateDate()
    {
        DateTime todayDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        if (IsNextRewardDay)
        {
            ResetRewardAvailability();

            // For example, with daysBetweenRewards 3 on the 10th, the next unlock is midnight of
            // the 13th.
            PlayerPrefs.SetString(saveKey + "SavedDay", todayDate.AddDays(daysBetweenRewards).ToString()); 
        }

        PlayerPrefs.Save();
    }

    void ResetRewardAvailability()
    {
        PlayerPrefs.SetInt(saveKey + "IsRewardAvaiableToday", 0);
    }

    public void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteKey(saveKey + "IsRewardAvaiableToday");
        PlayerPrefs.DeleteKey(saveKey + "SavedDay");
    }

    public void  DisableRewardAvailability()
    {
        if(IsRewardAvaiableToday) PlayerPrefs.SetInt(saveKey + "IsRewardAvaiableToday", 1);

    }
}
