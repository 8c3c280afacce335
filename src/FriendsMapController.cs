/*
 * Keeps one persistent controller that places friends' characters on the level map. When the
 * player is logged in to Facebook, it collects the friends' ids and asks LeaderboardManager for
 * their highest levels. For each friend above level 0 it spawns a character showing that friend's
 * profile picture and stores it in CharacterFrames by level.
 */
using UnityEngine;
using System.Collections.Generic;
using CalnoTec;
using SimpleJSON;
using System;

public class FriendsMapController : MonoBehaviour {

	public static FriendsMapController instance;
	public Transform parentCanvas;
	public GameObject levelPaths;
	public static Dictionary<int, GameObject> CharacterFrames = new Dictionary<int, GameObject> ();
	public GameObject characterPrefab;

	void Awake()
	{
		// Later copies destroy themselves, but Destroy only takes effect at the end of the frame.
		// The lines below therefore still run and pass this scene's references to the surviving
		// instance.
		if (instance == null) {
			instance = this;
		} else if(instance != null){
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
		instance.parentCanvas = parentCanvas;
		instance.levelPaths = levelPaths;
		instance.characterPrefab = characterPrefab;
		if (Facebook.Unity.FB.IsLoggedIn) {
			instance.InitMapController ();
		}
			
	}

	void Start () {
	}
		
	public void InitMapController(){
		GetFriendsScores();
	}

	void GetFriendsScores()
	{
        JSONNode friends = FacebookManager.Instance.friends;
        if (friends == null)
        {
            return;
        }
        string[] friends_to_get = new string[friends.Count];
        for (int i = 0; i < friends.Count; i++)
        {
            friends_to_get[i] = friends[i]["id"];
        }

        Action<JSONNode> onSuccess = new Action<JSONNode>( 
            (levels) => {
                Debug.Log(levels.ToString());
                // Each entry should carry level and facebook_id fields, which
                // TeleportFriendToLevelInternal reads.
                for (int i = 0; i < levels.Count; i++)
                {
                    TeleportFriendToLevelInternal(levels[i]);
                }
            }
        );


        LeaderboardManager.Instance.GetMaxLevelForFacebookUsers(friends_to_get, onSuccess);
		
	}

    void TeleportFriendToLevelInternal(JSONNode friend)
    {
        int level = friend["level"].AsInt;
        if (level > 0)
        {
            Debug.Log("LEVEL" + level.ToString());
            GameObject character = Instantiate<GameObject>(characterPrefab);
            StartCoroutine(UserImage_Extension.LoadUserImage("https://graph.facebook.com/"+friend["facebook_id"].Value+"/picture?width=64&height=64", character.GetComponent<SpriteRenderer>()));
            character.transform.localPosition = Vector3.zero;
            // Keyed by level, so a second friend on the same level overwrites the entry, while the
            // first character stays in the scene.
            CharacterFrames[level] = character;
        }
    }
}
