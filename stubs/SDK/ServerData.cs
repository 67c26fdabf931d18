// Stand-in for the account SDK's online parameters ServerData (not the real SDK): no parameters
// arrive, so Dynamicparams is empty and every Get...Param answers the caller's default.
using System.Collections.Generic;

public static class ServerData
{
	static readonly Dictionary<string, string> dynamicparams = new Dictionary<string, string>();

	public static Dictionary<string, string> Dynamicparams
	{
		get { return dynamicparams; }
	}

	public static bool GetBoolParam(string key, bool def)
	{
		return def;
	}

	public static int GetIntParam(string key, int def)
	{
		return def;
	}

	public static string GetStringParam(string key, string def = "")
	{
		return def;
	}
}
