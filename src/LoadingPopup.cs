/*
 * Shows a randomly chosen loading background, picking the landscape or portrait sprite at the same
 * index by screen shape and swapping it whenever UIAssistant reports a resize.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPopup : MonoBehaviour
{
	public Image bgImage;

	public Sprite[] loadingSprites;

	public Sprite[] landscapeLoadingSprites;

	public int currentSpriteIndex = -1;

	private void Awake()
	{
		UIAssistant.onScreenResize += UpdateContent;
	}

	private void OnDestroy()
	{
		UIAssistant.onScreenResize -= UpdateContent;
	}

	private void OnEnable()
	{
		// The index is drawn from the portrait array's length, so the landscape array needs at
		// least as many sprites.
		currentSpriteIndex = Random.Range(0, loadingSprites.Length);
		if (Screen.width > Screen.height)
		{
			bgImage.sprite = landscapeLoadingSprites[currentSpriteIndex];
		}
		else
		{
			bgImage.sprite = loadingSprites[currentSpriteIndex];
		}
	}

	private void UpdateContent()
	{
		if (Screen.width > Screen.height)
		{
			bgImage.sprite = landscapeLoadingSprites[currentSpriteIndex];
		}
		else
		{
			bgImage.sprite = loadingSprites[currentSpriteIndex];
		}
	}
}
