using UnityEngine;

/// <summary>
/// Holds the local player profile.
/// </summary>
public class ProfileAssistant : MonoBehaviour
{
	public static ProfileAssistant main;

	public UserProfile local_profile = new UserProfile();

	void Awake()
	{
		main = this;
	}
}
