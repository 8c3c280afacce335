using UnityEngine;

/// <summary>
/// A ladybird on the field; WinPopup removes them all when the level is won.
/// </summary>
public class Ladybird : MonoBehaviour
{
}
