using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the game's named pages one at a time and tells listeners when the screen size changes.
/// </summary>
public class UIAssistant : MonoBehaviour
{
	public static UIAssistant main;
	public static Action onScreenResize = delegate {};

	public List<GameObject> pages = new List<GameObject>();

	private string currentPage;
	private string previousPage;
	private int screenWidth;
	private int screenHeight;

	void Awake()
	{
		main = this;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
		GameObject shown = pages.Find(page => page.activeSelf);
		currentPage = shown != null ? shown.name : null;
	}

	void Update()
	{
		if (Screen.width != screenWidth || Screen.height != screenHeight)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			onScreenResize();
		}
	}

	/// <summary>
	/// Shows that page alone and remembers the page shown before it.
	/// </summary>
	public void ShowPage(string name)
	{
		if (name != currentPage)
		{
			previousPage = currentPage;
			currentPage = name;
		}
		foreach (GameObject page in pages)
		{
			page.SetActive(page.name == name);
		}
	}

	public void ShowPreviousPage()
	{
		if (previousPage != null)
		{
			ShowPage(previousPage);
		}
	}
}
