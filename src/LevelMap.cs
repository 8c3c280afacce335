using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map of level buttons, opened up to the profile's current level.
/// </summary>
public class LevelMap : MonoBehaviour
{
	public static LevelMap main;

	void Awake()
	{
		main = this;
		// The furthest level open at start is the open level.
		LevelProfile.main = null;
		foreach (Level level in FindObjectsOfType<Level>())
		{
			if (level.profile.level <= ProfileAssistant.main.local_profile.current_level && (LevelProfile.main == null || level.profile.level > LevelProfile.main.level))
			{
				LevelProfile.main = level.profile;
			}
		}
	}

	void Start()
	{
		UpdateMap();
		TeleportToCharacter();
	}

	public void UpdateMap()
	{
		foreach (Level level in FindObjectsOfType<Level>())
		{
			level.GetComponent<Button>().interactable = level.profile.level <= ProfileAssistant.main.local_profile.current_level;
		}
	}

	/// <summary>
	/// Puts the CharacterMap object on the current level's button.
	/// </summary>
	public void TeleportToCharacter()
	{
		foreach (Level level in FindObjectsOfType<Level>())
		{
			if (level.profile.level == ProfileAssistant.main.local_profile.current_level)
			{
				GameObject.Find("CharacterMap").transform.position = level.transform.position;
			}
		}
	}
}
