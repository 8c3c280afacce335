using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks indexes by share: a bag holds each index i Proportion[i] times in a shuffled order, and
/// nextIndex takes them one by one. For example, {3, 1} gives index 0 three times in every four.
/// </summary>
[System.Serializable]
public class ShuffledDistribution
{
	public int[] Proportion;

	private List<int> bag = new List<int>();
	private int next;

	public void GenerateDistribution()
	{
		bag.Clear();
		for (int i = 0; i < Proportion.Length; i++)
		{
			for (int j = 0; j < Proportion[i]; j++)
			{
				bag.Add(i);
			}
		}
		Shuffle();
	}

	/// <summary>
	/// The next index of the bag, reshuffled once all are taken; -1 for an empty bag.
	/// </summary>
	public int nextIndex()
	{
		if (bag.Count == 0)
		{
			return -1;
		}
		if (next >= bag.Count)
		{
			Shuffle();
		}
		return bag[next++];
	}

	private void Shuffle()
	{
		for (int i = bag.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int swap = bag[i];
			bag[i] = bag[j];
			bag[j] = swap;
		}
		next = 0;
	}
}
