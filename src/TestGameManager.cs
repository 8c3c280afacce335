/*
 * Connects UI actions to LeaderboardManager.Instance, with text fields supplying the ID, level,
 * score and stars. Numbers are read with int.Parse, so non-numeric input throws before any
 * request. Query results are stored in scores and logged.
 */
using CalnoTec;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class TestGameManager : MonoBehaviour
{
	private int userID;
	private JSONNode scores;

	//UI
	public Text facebookID;
	public Text level;
	public Text score;
	public Text stars;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void AddPlayer()
	{
		// The Facebook ID field also serves as the display name, with a fixed suffix appended.
		LeaderboardManager.Instance.AddPlayer (facebookID.text, facebookID.text + " - CalnoTec Tester");
	}

	public void SendScore()
	{
		Debug.Log ("Sending Score");
		LeaderboardManager.Instance.SendScore (int.Parse(level.text), int.Parse(score.text), int.Parse(stars.text));
	}

	public void GetScores()
	{
		Debug.Log ("Getting Scores for " + userID.ToString());

		// The lambda parameter hides the scores field, so this.scores is needed; a failed request
		// stores null.
		System.Action<JSONNode> callback = (JSONNode scores) => { this.scores = scores; Debug.Log(this.scores); };
		LeaderboardManager.Instance.GetScores (callback);
	}

	public void GetLeaderboard()
	{
		Debug.Log ("Getting Leaderboard");

		System.Action<JSONNode> callback = (JSONNode scores) => { this.scores = scores; Debug.Log(this.scores); };
		LeaderboardManager.Instance.GetLeaderboard (int.Parse(level.text), 5, callback);
	}
}
