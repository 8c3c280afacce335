/*
 * Shows up to three leaderboard entries for the current level each time the panel is enabled.
 * OnEnable hides all three slots, then asks LeaderboardManager for three scores; the callback
 * fills the slots in order with name and score, shows each filled slot, and starts LoadUserImage
 * to fetch its profile picture. Downloaded sprites are kept in a cache keyed by URL, so a later
 * load of the same picture skips the download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalnoTec;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardUI : MonoBehaviour
{
	public GameObject player1;

	public GameObject player2;

	public GameObject player3;

	public Sprite noPhotoSprite;

	private Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();

	private void OnEnable()
	{
		FooterBarController.instance.DisableFooterBar();
		Action<JSONNode> onCompleted = delegate(JSONNode scores)
		{
			Debug.Log("GH->Leaderboard for level " + LevelProfile.main.level.ToString());
			Debug.Log(scores);
			// Entry i goes into slot i; the request asks for three entries to match these three
			// slots.
			GameObject[] playerSlots = new GameObject[3] { player1, player2, player3 };
			for (int i = 0; i < scores.Count; i++)
			{
				JSONNode entry = scores[i];
				string fbID = entry["f"];
				string fbName = entry["n"];
				string fbScore = entry["s"];
				string url = "https://graph.facebook.com/" + fbID + "/picture?width=" + 256 + "&height=" + 256;
				LeaderboardPlayerUI playerUI = playerSlots[i].GetComponent<LeaderboardPlayerUI>();
				playerUI.playerName.text = fbName;
				playerUI.playerScore.text = fbScore;
				playerSlots[i].SetActive(true);
				// Clears the previous sprite so an old picture does not show while the new one
				// loads.
				playerUI.playerImage.sprite = null;
				StartCoroutine(LoadUserImage(url, playerUI.playerImage));
			}
		};
		// Slots start hidden and only slots that receive an entry are shown, so fewer than three
		// scores leave the rest hidden.
		player1.SetActive(false);
		player2.SetActive(false);
		player3.SetActive(false);
		// With no manager instance no request is made and all three slots stay hidden.
		if (LeaderboardManager.Instance)
		{
			LeaderboardManager.Instance.GetLeaderboard(LevelProfile.main.level, 3, onCompleted);
		}
	}

	private IEnumerator LoadUserImage(string _url, Image image)
	{
		if (spriteCache.ContainsKey(_url))
		{
			image.sprite = spriteCache[_url];
			yield break;
		}
		WWW www = new WWW(_url);
		Debug.Log("Loading Sprite from url: " + _url);
		yield return www;
		// A failed download shows the no-photo sprite and is not cached.
		if (!string.IsNullOrEmpty(www.error))
		{
			image.sprite = noPhotoSprite;
			yield break;
		}
		Sprite spr = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		image.sprite = spr;
		// The cache stops growing at 120 sprites; later URLs still load but are not stored.
		if (spriteCache.Count < 120)
		{
			spriteCache.Add(_url, spr);
		}
	}
}
