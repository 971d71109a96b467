// Stand-in for the RiseSdk ad and cross-promotion SDK for phones: not rebuilt. It answers from what the
// host sets, and notes and prints each request instead of sending it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RiseSdk
{
	public static RiseSdk Instance = new RiseSdk();

	/// <summary>Set by the host: the installed packages, the server configs and the extra data.</summary>
	public readonly List<string> installedApps = new List<string>();
	public readonly Dictionary<int, string> configs = new Dictionary<int, string>();
	public string extraData = string.Empty;
	/// <summary>What the showroom asked the SDK to do, in order.</summary>
	public readonly List<string> requests = new List<string>();

	void Note(string request)
	{
		requests.Add(request);
		Debug.Log("RiseSdk: " + request);
	}

	public void Init() { Note("Init"); }

	public bool HasApp(string pkg) { return installedApps.Contains(pkg); }

	public void GetApp(string referrer) { Note("GetApp " + referrer); }

	public void LaunchApp(string pkg) { Note("LaunchApp " + pkg); }

	public string GetConfig(int id)
	{
		string value;
		return configs.TryGetValue(id, out value) ? value : string.Empty;
	}

	public string GetExtraData() { return extraData; }

	public void OnExit() { Note("OnExit"); }
}

public static class RiseSdkListener
{
	public static event Action<string> OnReceiveServerExtra;

	/// <summary>The host delivers the server's extra data through the event.</summary>
	public static void ReceiveServerExtra(string data)
	{
		if (OnReceiveServerExtra != null)
			OnReceiveServerExtra(data);
	}
}
