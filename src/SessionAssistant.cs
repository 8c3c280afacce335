using UnityEngine;

/// <summary>
/// State of the level being played: score, moves or seconds left and the keep-playing offers.
/// </summary>
public class SessionAssistant : MonoBehaviour
{
	public static SessionAssistant main;

	public int score;
	public int movesLeft;
	public int timeLeft;
	// How many times the player has run out of moves or time in this level.
	public int keepPlayingCount;
	// True while a popup holds the session.
	public bool wait;
	// True once the moves or the time have run out.
	public bool outOfLimit;

	[SerializeField] private int extraMoves = 5;
	[SerializeField] private int extraTime = 15;

	void Awake()
	{
		main = this;
	}

	public void AddExtraMoves()
	{
		movesLeft += extraMoves;
		outOfLimit = false;
	}

	public void AddExtraTime()
	{
		timeLeft += extraTime;
		outOfLimit = false;
	}
}
