using UnityEngine;

/// <summary>
/// A level's button on the map.
/// </summary>
public class Level : MonoBehaviour
{
	public LevelProfile profile;

	/// <summary>
	/// How many star scores the score reaches on that level; 0 for an unknown level.
	/// </summary>
	public static int NumberOfStars(int level, int score)
	{
		foreach (Level button in FindObjectsOfType<Level>())
		{
			if (button.profile.level == level)
			{
				LevelProfile p = button.profile;
				return (score >= p.firstStarScore ? 1 : 0) + (score >= p.secondStarScore ? 1 : 0) + (score >= p.thirdStarScore ? 1 : 0);
			}
		}
		return 0;
	}

	public void OpenLevel()
	{
		LevelProfile.main = profile;
		UIAssistant.main.ShowPage("LevelTarget");
	}
}
