using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game keeps its managers in static state for the life of the process, as on a device, so
// one process boots it once: the tests in this process share that booted menu, and a test that
// needs a boot of its own runs the start program in a process of its own.
static class Menu
{
	static Host host;

	public static int EngineErrorsAfterBoot { get; private set; }

	public static Host Host
	{
		get
		{
			if (host == null)
			{
				Environment.SetEnvironmentVariable("GAME_DATA_DIR", Play.NewDataDir());
				host = new Host(new StringWriter());
				host.Run("wait 4");
				EngineErrorsAfterBoot = host.EngineErrorCount;
			}
			return host;
		}
	}
}

static class Play
{
	public static string NewDataDir() { return Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")); }

	// Runs the start program on the typed commands; returns what it printed.
	public static string Run(string commands, string dataDir)
	{
		var start = new ProcessStartInfo("dotnet", "start.dll")
		{
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
		};
		start.Environment["GAME_DATA_DIR"] = dataDir;
		// One seed for every run unless a test names its own, so a run plays the same each time.
		if (Environment.GetEnvironmentVariable("GAME_SEED") == null)
			start.Environment["GAME_SEED"] = "1";
		using (Process p = Process.Start(start))
		{
			p.StandardInput.Write(commands);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}
}
