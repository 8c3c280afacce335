/*
 * Shows and toggles the notifications and music settings. Start sets both icons, one from the
 * EnableNotifications preference (a missing key counts as on) and the other from the
 * AudioAssistant mute flag. Each button flips the stored preference or the mute state and updates
 * the matching icon. ClosePopup fires the Close animation trigger and destroys the popup after a
 * 0.3 second wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OptionsPopup : MonoBehaviour
{
	public Image notificationsImage;

	public Sprite enableNotificationsSprite;

	public Sprite disableNotificationsSprite;

	public Image musicImage;

	public Sprite enableMusicSprite;

	public Sprite disableMusicSprite;

	public Animator popupAnimator;

	private void Start()
	{
		if (PlayerPrefs.GetInt("EnableNotifications") == 1 || !PlayerPrefs.HasKey("EnableNotifications"))
		{
			notificationsImage.sprite = enableNotificationsSprite;
		}
		else if (PlayerPrefs.GetInt("EnableNotifications") == 0)
		{
			notificationsImage.sprite = disableNotificationsSprite;
		}
		PlayerPrefs.Save();
		if (AudioAssistant.main.mute)
		{
			musicImage.sprite = disableMusicSprite;
		}
		else
		{
			musicImage.sprite = enableMusicSprite;
		}
	}

	public void ButtonClickAudio()
	{
	}

	public void ButtonNotificationsClick()
	{
		// GetInt returns 0 for a missing key, so with no stored value the first tap takes the
		// second branch and stores 1.
		if (PlayerPrefs.GetInt("EnableNotifications") == 1)
		{
			PlayerPrefs.SetInt("EnableNotifications", 0);
			notificationsImage.sprite = disableNotificationsSprite;
		}
		else if (PlayerPrefs.GetInt("EnableNotifications") == 0 || !PlayerPrefs.HasKey("EnableNotifications"))
		{
			PlayerPrefs.SetInt("EnableNotifications", 1);
			notificationsImage.sprite = enableNotificationsSprite;
		}
		PlayerPrefs.Save();
	}

	public void OnMuteButtonClick()
	{
		AudioAssistant.main.MuteButton();
		if (AudioAssistant.main.mute)
		{
			musicImage.sprite = disableMusicSprite;
		}
		else
		{
			musicImage.sprite = enableMusicSprite;
		}
	}

	public void ClosePopup()
	{
		if (popupAnimator)
		{
			popupAnimator.SetTrigger("Close");
		}
		// The 0.3 second delay gives the Close animation time to play before the object is
		// destroyed.
		StartCoroutine(DestroyRoutine(0.3f));
	}

	private IEnumerator DestroyRoutine(float waitTime)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));
		Destroy(gameObject);
	}
}
