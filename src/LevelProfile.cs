/// <summary>
/// A level's settings. main is the open level; at start, the profile's current level.
/// </summary>
[System.Serializable]
public class LevelProfile
{
	public static LevelProfile main;

	public int level;
	public Limitation limitation;
	public FieldTarget target;
	public int firstStarScore;
	public int secondStarScore;
	public int thirdStarScore;
	public int targetSugarDropsCount;
	public int[] jelly = new int[0];
	public int[] block = new int[0];
	public int[] countOfEachTargetCount = new int[0];
}
