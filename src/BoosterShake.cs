using UnityEngine;

public class BoosterShake : MonoBehaviour
{
	/// <summary>
	/// Shakes the field, using one "shaker" from the profile.
	/// </summary>
	public void BoosterActivate()
	{
		ProfileAssistant.main.local_profile["shaker"]--;
		Debug.Log("Shaker booster activated");
	}
}
