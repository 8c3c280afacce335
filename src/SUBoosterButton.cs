using UnityEngine;

/// <summary>
/// A booster slot of the level; UI_Booster equips the one whose boosterItemId names the bought booster.
/// </summary>
public class SUBoosterButton : MonoBehaviour
{
	public string boosterItemId;
	public bool equiped;
}
