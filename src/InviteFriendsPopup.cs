/*
 * Builds one checked toggle row per friend from FacebookManager's list, up to MaxFriendInList. It
 * then sends the ids of the checked friends along with a reward callback and a close callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the first MaxFriendInList invitable Facebook friends, all selected, and invites the
/// selected ones.
/// </summary>
public class InviteFriendsPopup : MonoBehaviour
{
	public GameObject friendPrefab;
	public Transform friendsList;
	public Animator popupAnimator;

	void Start()
	{
		List<FacebookUserFriend> friends = FacebookManager.Instance.FacebookUserFriends;
		for (int i = 0; i < friends.Count && i < FacebookManager.Instance.MaxFriendInList; i++)
		{
			GameObject item = Instantiate(friendPrefab, friendsList);
			item.transform.Find("Name").GetComponent<Text>().text = friends[i].Name;
			friends[i].ToggleSelected = item.GetComponent<Toggle>();
			friends[i].ToggleSelected.isOn = true;
		}
	}

	public void SendInvites()
	{
		List<string> ids = new List<string>();
		foreach (FacebookUserFriend friend in FacebookManager.Instance.FacebookUserFriends)
		{
			// Friends past the limit have no toggle and are skipped.
			if (friend.ToggleSelected && friend.ToggleSelected.isOn)
			{
				ids.Add(friend.Id);
			}
		}
		FacebookManager.Instance.SendInvites(ids.ToArray(), AddInviteReward, ClosePopup);
	}

	void AddInviteReward()
	{
		// A price of 0 turns Purchase into a grant of RewardForInvite seeds, as long as the seed
		// count isn't negative.
		BerryStoreAssistant.main.Purchase(0, "seed", FacebookManager.Instance.RewardForInvite);
	}

	public void ClosePopup()
	{
		if (popupAnimator)
			popupAnimator.SetTrigger("Close");
		// Destruction waits 0.3 s so the Close animation can play.
		StartCoroutine(DestroyRoutine(0.3f));
	}

	private IEnumerator DestroyRoutine(float waitTime)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(waitTime));
		Destroy(gameObject);
	}
}
