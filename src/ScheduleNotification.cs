/*
 * Serializable inspector entry whose spawn time, title and text are exposed as read-only
 * properties; name has no getter.
 */
using UnityEngine;

[System.Serializable]
public class ScheduleNotification
{
	[SerializeField]
	private string name;

	[SerializeField]
	private int spawnTime;

	[SerializeField]
	private string title;

	[SerializeField]
	private string text;

	public int SpawnTime => spawnTime;

	public string Title => title;

	public string Text => text;
}
