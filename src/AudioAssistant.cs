using UnityEngine;

/// <summary>
/// The game's sound switch, kept in PlayerPrefs "Mute".
/// </summary>
public class AudioAssistant : MonoBehaviour
{
	public static AudioAssistant main;

	public bool mute;

	void Awake()
	{
		main = this;
		mute = PlayerPrefs.GetInt("Mute") == 1;
	}

	public void MuteButton()
	{
		mute = !mute;
		PlayerPrefs.SetInt("Mute", mute ? 1 : 0);
		PlayerPrefs.Save();
	}
}
