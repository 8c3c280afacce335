/*
 * Exposes an integer list through a static instance that the latest Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelFriendsTest : MonoBehaviour
{
	public static LevelFriendsTest instance;

	public List<int> friendsLevels = new List<int>();

	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
	}
}
