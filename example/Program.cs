using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host: builds the scene, then reads commands, one a line, and runs a frame after each.
/// Dialogs read their answer from the same input.
/// </summary>
public static class Program
{
	static readonly Stopwatch clock = Stopwatch.StartNew();
	static double lastFrame;

	public static void Main()
	{
		GameScene.Build();
		// The first frame: Start runs before any input.
		Frame();
		Console.WriteLine("Commands: click PATH, open PREFAB, page NAME, set PATH Component.member VALUE, wait SECONDS, screen, resize W H, quit");
		string line;
		while ((line = Console.In.ReadLine()) != null && Execute(line))
		{
		}
		// Unity writes PlayerPrefs when the application quits.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Runs one command and a frame after it; false for quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words.Length > 0 ? words[0] : "")
		{
			case "":
				break;
			case "quit":
				return false;
			case "click":
				GameObject target = GameObject.Find(argument);
				Button button = target ? target.GetComponent<Button>() : null;
				if (button && button.interactable)
				{
					Run(button.onClick.Invoke);
				}
				else
				{
					Console.WriteLine("> no active, interactable button " + argument);
				}
				break;
			case "open":
				GameObject template;
				if (GameScene.Templates.TryGetValue(argument, out template))
				{
					UnityEngine.Object.Instantiate(template);
				}
				else
				{
					Console.WriteLine("> no prefab " + argument + "; prefabs: " + string.Join(", ", GameScene.Templates.Keys));
				}
				break;
			case "page":
				UIAssistant.main.ShowPage(argument);
				break;
			case "set":
				Run(() => Set(argument.Split(' ', 3)));
				break;
			case "wait":
				double until = clock.Elapsed.TotalSeconds + double.Parse(argument, CultureInfo.InvariantCulture);
				while (clock.Elapsed.TotalSeconds < until)
				{
					Thread.Sleep(20);
					Frame();
				}
				break;
			case "screen":
				Screen();
				break;
			case "resize":
				string[] size = argument.Split(' ');
				Host.SetScreen(int.Parse(size[0]), int.Parse(size[1]));
				break;
			default:
				Console.WriteLine("> unknown command " + line);
				break;
		}
		Frame();
		return true;
	}

	static void Frame()
	{
		double now = clock.Elapsed.TotalSeconds;
		Host.Step((float)(now - lastFrame));
		lastFrame = now;
	}

	static void Run(Action action)
	{
		try
		{
			action();
		}
		catch (Exception e)
		{
			Console.WriteLine(e.InnerException ?? e);
		}
	}

	/// <summary>
	/// set PATH Component.member VALUE: a field or property of a component, as the inspector sets it.
	/// </summary>
	static void Set(string[] words)
	{
		string[] member = words[1].Split('.');
		Component component = GameObject.Find(words[0]).GetComponent(member[0]);
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		FieldInfo field = component.GetType().GetField(member[1], flags);
		PropertyInfo property = component.GetType().GetProperty(member[1], flags);
		Type type = field != null ? field.FieldType : property.PropertyType;
		object value = type.IsEnum ? Enum.Parse(type, words[2]) : Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture);
		if (field != null)
		{
			field.SetValue(component, value);
		}
		else
		{
			property.SetValue(component, value);
		}
	}

	/// <summary>
	/// Prints the active texts, the buttons with their state and the images' and renderers' sprites.
	/// </summary>
	static void Screen()
	{
		foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
		{
			Sprite sprite = c is Image image ? image.sprite : c is SpriteRenderer renderer ? renderer.sprite : null;
			string shown = c is Text text ? "\"" + text.text + "\""
				: c is Button b ? (b.interactable ? "[button]" : "[button, disabled]")
				: c is Toggle toggle ? (toggle.isOn ? "[x]" : "[ ]")
				: c is Image || c is SpriteRenderer ? "[image " + (sprite == null ? "none" : sprite.name != "" ? sprite.name : "picture " + sprite.texture.width + "x" + sprite.texture.height) + "]"
				: null;
			if (shown != null)
			{
				Console.WriteLine(Path(c.transform) + " " + shown);
			}
		}
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
