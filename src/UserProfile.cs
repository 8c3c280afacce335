using System.Collections.Generic;

/// <summary>
/// The player's progress: open level, inventory ("seed" is the coins) and best score per level.
/// </summary>
public class UserProfile
{
	public int current_level = 1;
	public Dictionary<string, int> inventory = new Dictionary<string, int>();
	public Dictionary<int, int> score = new Dictionary<int, int>();

	/// <summary>
	/// The inventory's count of an item, 0 when the item is missing.
	/// </summary>
	public int this[string item]
	{
		get
		{
			int count;
			return inventory.TryGetValue(item, out count) ? count : 0;
		}
		set { inventory[item] = value; }
	}

	public void SetScore(int level, int value)
	{
		score[level] = value;
	}

	public int GetScore(int level)
	{
		int value;
		return score.TryGetValue(level, out value) ? value : 0;
	}
}
