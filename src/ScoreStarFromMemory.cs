public static class ScoreStarFromMemory
{
	/// <summary>
	/// The stars of the score stored for the level.
	/// </summary>
	public static int HowManyStars(int level)
	{
		return Level.NumberOfStars(level, ProfileAssistant.main.local_profile.GetScore(level));
	}
}
