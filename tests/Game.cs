using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test's game: the servers' stand-in on a free loopback port, the example's scene built
/// against it, the console captured and the dialogs answered from the given lines.
/// </summary>
public sealed class Game : IDisposable
{
	readonly HttpListener server;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string Url;

	public Game(string distribution = "HeyZapManager|1", string parameters = "ads|1", bool serverUp = true, Action inspector = null)
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		if (serverUp)
		{
			server = Backend.Server.Start(port, distribution, parameters);
		}
		Environment.SetEnvironmentVariable("WWW_SERVER", Url);
		Console.SetOut(TextWriter.Synchronized(output));
		Answer("");
		PlayerPrefs.DeleteAll();
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
		}
		UTNotifications.Manager.Instance.CancelAllNotifications();
		// The host's clock runs on from the last test; a frame now keeps that time out of this test.
		Program.Execute("");
		GameScene.Build();
		if (inspector != null)
		{
			inspector();
		}
		Host.Step(0);
	}

	public static UserProfile Profile
	{
		get { return ProfileAssistant.main.local_profile; }
	}

	public string Output
	{
		get { return output.ToString(); }
	}

	public int Count(string text)
	{
		return Regex.Matches(Output, Regex.Escape(text)).Count;
	}

	/// <summary>The next dialog answers, one a line.</summary>
	public void Answer(string lines)
	{
		Console.SetIn(new StringReader(lines));
	}

	public void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Execute(command);
		}
	}

	public void Frames(float seconds, float step = 0.1f)
	{
		for (float t = 0; t < seconds; t += step)
		{
			Host.Step(step);
		}
	}

	public void Login()
	{
		Answer("y");
		Run("click Footer/FooterBar/Login");
		Frames(0.3f);
	}

	public string Post(string path, string form)
	{
		using (HttpClient client = new HttpClient())
		{
			HttpContent content = new StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
			return client.PostAsync(Url + path, content).Result.Content.ReadAsStringAsync().Result;
		}
	}

	/// <summary>A player on the server with a score per level, as another device would have sent it.</summary>
	public void Player(string facebookId, string name, params int[] levelScores)
	{
		string id = Post("/manager/players/add", "facebookId=" + facebookId + "&name=" + name).Trim('"');
		for (int i = 0; i < levelScores.Length; i += 2)
		{
			Post("/manager/players/add_score", "playerID=" + id + "&gameID=1&level=" + levelScores[i] + "&score=" + levelScores[i + 1] + "&stars=1");
		}
	}

	public static T Find<T>(string path)
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	public static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (server != null)
		{
			server.Stop();
		}
		Environment.SetEnvironmentVariable("WWW_SERVER", null);
	}
}
