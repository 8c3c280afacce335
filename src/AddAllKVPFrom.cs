using System.Collections.Generic;

public static class SortedListExtension
{
	/// <summary>
	/// Copies each pair of the dictionary into the sorted list.
	/// </summary>
	public static void AddAllKVPFrom<K, V>(this SortedList<K, V> list, IDictionary<K, V> dictionary)
	{
		foreach (KeyValuePair<K, V> pair in dictionary)
		{
			list[pair.Key] = pair.Value;
		}
	}
}
