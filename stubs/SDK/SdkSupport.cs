// Shared by the stand-ins for the platform SDKs in this folder (not the real SDKs): the settings
// their answers come from, and the runner that hands an answer back on the next frame.
//
// Settings (environment variables, read on every call; the defaults are a plain official build
// on a phone that is online):
//   GAME_SDK_ONLINE       1         0: the phone has no network
//   GAME_SDK_CARRIER      (empty)   CM, CU or CT: the carrier of the phone's SIM card
//   GAME_SDK_MUSIC        1         0: the carrier's sound setting is off
//   GAME_SDK_MORE_GAMES   0         1: the carrier offers a "more games" page
//   GAME_SDK_CHANNEL_ID   0000000   the channel id the build was made for
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class SdkSettings
{
	internal static bool Online { get { return Flag("GAME_SDK_ONLINE", true); } }

	internal static bool Music { get { return Flag("GAME_SDK_MUSIC", true); } }

	internal static bool MoreGames { get { return Flag("GAME_SDK_MORE_GAMES", false); } }

	internal static string ChannelId { get { return Text("GAME_SDK_CHANNEL_ID", "0000000"); } }

	internal static bool IsCarrier(string carrier)
	{
		return string.Equals(Text("GAME_SDK_CARRIER", ""), carrier, StringComparison.OrdinalIgnoreCase);
	}

	static string Text(string name, string def)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? def : value.Trim();
	}

	static bool Flag(string name, bool def)
	{
		switch (Text(name, "").ToLowerInvariant())
		{
			case "1": case "true": case "yes": case "on": return true;
			case "0": case "false": case "no": case "off": return false;
			default: return def;
		}
	}
}

// A component on a GameObject of its own (kept across scene loads) that calls each answer it
// was given once, on the first frame after the one it was given in. The answers belong to the
// runner: when the engine drops every object, answers not yet given are dropped with it.
internal sealed class SdkFrameRunner : MonoBehaviour
{
	static SdkFrameRunner current;

	readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

	internal static void NextFrame(Action answer)
	{
		if (current == null)
		{
			GameObject go = new GameObject("SDK stand-in");
			DontDestroyOnLoad(go);
			current = go.AddComponent<SdkFrameRunner>();
		}
		current.pending.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	void Update()
	{
		int frame = Time.frameCount;
		List<KeyValuePair<int, Action>> due = pending.FindAll(p => p.Key < frame);
		pending.RemoveAll(p => p.Key < frame);
		foreach (KeyValuePair<int, Action> p in due)
		{
			try
			{
				p.Value();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}
}
