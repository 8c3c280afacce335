using System;
using System.Collections;
using System.Collections.Generic;
using CalnoTec;
using UnityEngine;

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
		Action<SimpleJSON.JSONNode> onCompleted = delegate(SimpleJSON.JSONNode scores)
		{
			UnityEngine.Debug.Log("GH->Leaderboard for level " + LevelProfile.main.level.ToString());
			UnityEngine.Debug.Log(scores);
			GameObject[] array = new GameObject[3] { player1, player2, player3 };
			for (int i = 0; i < scores.Count; i++)
			{
				SimpleJSON.JSONNode jSONNode = scores[i];
				string fbID = (string)jSONNode["f"];
				string fbName = (string)jSONNode["n"];
				string fbScore = (string)jSONNode["s"];
				// The whole URL is the sprite cache key, size included.
				string url = "https://graph.facebook.com/" + fbID + "/picture?width=" + 256 + "&height=" + 256;
				LeaderboardPlayerUI component = array[i].GetComponent<LeaderboardPlayerUI>();
				component.playerName.text = fbName;
				component.playerScore.text = fbScore;
				array[i].SetActive(value: true);
				// Clears the previous picture so it is not shown while the new one loads.
				component.playerImage.sprite = null;
				StartCoroutine(LoadUserImage(url, component.playerImage));
			}
		};
		// Hide all three slots before the request, so slots with no score stay hidden.
		player1.SetActive(value: false);
		player2.SetActive(value: false);
		player3.SetActive(value: false);
		if ((bool)CalnoTec.LeaderboardManager.Instance)
		{
			CalnoTec.LeaderboardManager.Instance.GetLeaderboard(LevelProfile.main.level, 3, onCompleted);
		}
	}

	/// <summary>
	/// Reuses a cached sprite for a URL; otherwise downloads the picture and builds a centred
	/// sprite.
	/// </summary>
	private IEnumerator LoadUserImage(string _url, UnityEngine.UI.Image image)
	{
		if (spriteCache.ContainsKey(_url))
		{
			image.sprite = spriteCache[_url];
			yield break;
		}
		WWW www = new WWW(_url);
		UnityEngine.Debug.Log("Loading Sprite from url: " + _url);
		yield return www;
		// A failed download shows the no-photo sprite and is not cached.
		if (!string.IsNullOrEmpty(www.error))
		{
			image.sprite = noPhotoSprite;
			yield break;
		}
		Sprite spr = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
		image.sprite = spr;
		// Once 120 sprites are cached, later pictures are downloaded each time and not kept.
		if (spriteCache.Count < 120)
		{
			spriteCache.Add(_url, spr);
		}
	}
}
