/*
 * Keeps one scene object alive across scene loads that talks to a remote score service. Each
 * public method packs its arguments into string form fields and starts a coroutine that posts them
 * through DBConnector.POST and waits for the reply. AddPlayer has to succeed first, because its
 * reply sets playerID, which SendScore requires and GetScores sends. The query methods parse the
 * reply body as JSON and pass it to the caller's callback, or pass null when the request reports
 * an error. Every request except player registration also sends gameID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

namespace CalnoTec
{
	public class LeaderboardManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake to run; until then Instance returns null, so callers must not use it
    /// before a manager has awoken.
    /// </summary>
    private static LeaderboardManager instance;

    public string gameID;
    /// <summary>
    /// Run only after AddUserToDB has parsed a player ID; a failed registration clears it, so it
    /// has to be assigned again before the next attempt.
    /// </summary>
    public System.Action continueAction;
    /// <summary>
    /// -1 means no registered player: it is the start value, a failed registration resets it, and
    /// SendScore posts nothing while it holds.
    /// </summary>
    public int playerID = -1;

    #region Singleton

    public static LeaderboardManager Instance
    {
        get
        {
            return instance;
        }
    }

    //Set instance, only one LeaderboardManager can exist
    void Awake()
    {
        //if there is no instance is created, this one is (single instance pattern!)
        if (instance == null)
        {
            instance = this;
        }
        //else the instance is destroyed, or it will be impossible to create two LeaderBoardManagers in the same scene
        else if (instance != this)
        {
            Destroy(gameObject);
            // Returning here keeps DontDestroyOnLoad from being applied to a duplicate that is
            // already scheduled for destruction.
            return;
        }

        //objective: the LeaderboardManager never dies
        DontDestroyOnLoad(gameObject);
    }

    #endregion

    #region Scores

    public void AddPlayer(string facebookID, string name)
    {
        Dictionary<string, string> post = new Dictionary<string, string>()
                                {
                                { "facebookId", facebookID},
                                { "name", name}
                            };

        StartCoroutine(AddUserToDB(post));
    }



    IEnumerator AddUserToDB(Dictionary<string, string> postDictionary)
    {
        WWW www = DBConnector.POST("http://www.calnotec.example/manager/players/add", postDictionary);

        // Yielding the WWW suspends the coroutine until the request finishes, so the code below
        // reads a completed response.
        yield return www;

        if (www.error == null)
        {
            // The reply is expected to be a number that may be wrapped in double quotes, so "42"
            // becomes 42; other text makes int.Parse throw, which ends the coroutine with playerID
            // unchanged and continueAction not run.
            string result = www.text.Replace("\"", string.Empty);
            playerID = int.Parse(result);

					if (continueAction != null)
						continueAction();
				}
				else
				{
					Debug.Log("WWW Error: " + www.error);
					playerID = -1;
					continueAction = null;
        }
    }

    public void SendScore(int level, int score, int stars)
    {
        // Without a registered ID nothing is posted, and the caller gets no signal beyond the log
        // line.
        if (playerID == -1)
        {
            Debug.Log("CALVIRA->LeaderboardManager: playerID not valid");
            return;
        }

			Debug.Log ("Sending Score for playerID=" + playerID.ToString ());
			Dictionary<string, string> post = new Dictionary<string, string>()
                            {
                                { "playerID", playerID.ToString()},
                                { "gameID", gameID},
                                { "level", level.ToString()},
                                { "score", score.ToString()},
                            { "stars", stars.ToString()}
                            };

        StartCoroutine(AddScoreToDB(post));
    }

    IEnumerator AddScoreToDB(Dictionary<string, string> postDictionary)
    {
        WWW www = DBConnector.POST("http://www.calnotec.example/manager/players/add_score", postDictionary);

        yield return www;

        // The reply is only logged; the caller of SendScore gets no result back.
        if (www.error == null)
        {
            Debug.Log("WWW Ok Add Score!:" + www.text);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
        }
    }

    public void GetScores(System.Action<JSONNode> callback)
    {
			Debug.Log ("Getting Scores for playerID = " + playerID.ToString ());
        // No playerID check here, so -1 is posted as is when no player is registered.
        Dictionary<string, string> post = new Dictionary<string, string>()
                            {
                                { "playerID", playerID.ToString()},
                                { "gameID", gameID},
                            };

        StartCoroutine(GetScoresFromDB(post, callback));
    }

    IEnumerator GetScoresFromDB(Dictionary<string, string> postDictionary, System.Action<JSONNode> callback)
    {
        WWW www = DBConnector.POST("http://www.calnotec.example/manager/players/get_scores", postDictionary);

        yield return www;

        if (www.error == null)
        {
            Debug.Log(www.text);
				// The parsed node goes straight to callback; on a request error callback receives
				// null, so callbacks must handle null.
				JSONNode result = JSON.Parse (www.text);
                
            Debug.Log(postDictionary["playerID"] + postDictionary["gameID"]);
            Debug.Log("WWW Ok get Scores!:");
            Debug.Log(result);
            callback(result);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            callback(null);
        }
    }

    #endregion

    #region RankingsAndFriends

    public void GetLeaderboard(int level, int limit, System.Action<JSONNode> callback)
    {
        Debug.Log("Getting Leaderboard");
        // level and limit are sent as decimal strings, and the reply is delivered the same way as
        // in GetScores.
        Dictionary<string, string> post = new Dictionary<string, string>()
                            {
                                { "gameID", gameID},
                                { "level", level.ToString()},
                                { "limit", limit.ToString()}
                            };

        StartCoroutine(GetLeaderboardFromDB(post, callback));
    }

    IEnumerator GetLeaderboardFromDB(Dictionary<string, string> postDictionary, System.Action<JSONNode> callback)
    {

        WWW www = DBConnector.POST("http://www.calnotec.example/manager/levels/get_leaderboard", postDictionary);

        yield return www;

        if (www.error == null)
        {
            JSONNode result = JSON.Parse(www.text);

            Debug.Log("WWW Ok get Leaderboard!:");
            Debug.Log(result);

            callback(result);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            callback(null);

        }
    }

    public void GetMaxLevelForFacebookUsers(string[] facebookIDs, System.Action<JSONNode> callback)
		{
		Debug.Log("Getting max level for facebook users");
		// The IDs are joined with commas, so {"a","b"} is sent as "a,b" and an empty array as an
		// empty string; a null array makes string.Join throw.
		Dictionary<string, string> post = new Dictionary<string, string>()
		                    {
		                        { "gameID", gameID},
		                        { "facebookIDs", string.Join (",", facebookIDs)}
		                    };
		
		StartCoroutine(GetMaxLevelForFacebookUsersFromDB(post, callback));
	}
	
	IEnumerator GetMaxLevelForFacebookUsersFromDB(Dictionary<string, string> postDictionary, System.Action<JSONNode> callback) {
    
        WWW www = DBConnector.POST("http://www.calnotec.example/manager/levels/get_max_level_FB", postDictionary);

        yield return www;

        if (www.error == null)
        {
            JSONNode result = JSON.Parse(www.text);

				Debug.Log ("WWW OK get Friends levels:");
				Debug.Log (result);
            
            callback(result);
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            callback(null);

        }
    }

    #endregion
}
}
