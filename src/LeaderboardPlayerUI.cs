/*
 * Holds the image and two text fields that display one leaderboard entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPlayerUI : MonoBehaviour
{
    public Image playerImage;
    public Text playerName;
    public Text playerScore;
}
