/*
 * Turns a dictionary into form fields and starts a POST request, returning the WWW for callers to
 * yield on.
 */
using System.Collections.Generic;
using UnityEngine;

public class DBConnector
{
	public static WWW POST(string url, Dictionary<string, string> post)
	{
		Debug.Log("sending post" + url);
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		return www;
	}
}
