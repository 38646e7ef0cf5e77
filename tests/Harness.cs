// Launches the game through the start's builders and runs input commands, capturing what they print.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Harness
{
	/// <summary>The saved game's file of the last launch.</summary>
	public static string PrefsFile { get; private set; }

	/// <summary>A launch with seed 1: a first run (an empty saved game in a new temp file), or a later run of the last one.</summary>
	public static void Launch(bool later = false)
	{
		if (!later)
		{
			PrefsFile = Path.GetTempFileName();
			File.Delete(PrefsFile);
		}
		Start.Launch(PrefsFile, 1);
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public static string Run(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string line in lines) Commands.Run(line);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	/// <summary>First launch up to the menu of the given mode, the name typed in.</summary>
	public static string ToMenu(string mode = "Classic", string name = "Sara")
	{
		Launch();
		return Run("wait 3", "set SetNamePanel.nameFAText " + name, "tap SetNamePanel.OKButtonOnClick",
			"tap GameModeSelector." + mode + "ButtonOnClick", "wait 2");
	}

	public static int Coins { get { return PlayerPrefs.GetInt("coins"); } }

	public static void NoGameExceptions()
	{
		Assert.Empty(EngineHost.Exceptions);
	}

	public static T Find<T>() where T : Component
	{
		return Build.Find<T>();
	}
}
