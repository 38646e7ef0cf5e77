// The start: launches the game as the engine would, then reads the input commands from standard input, one a line,
// until `quit` or the end of the input. Arguments: [seed] [prefs file] (defaults 1 and taxi-prefs.txt in the home folder).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int seed = args.Length > 0 ? int.Parse(args[0]) : 1;
		string prefs = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "taxi-prefs.txt");
		Start.Launch(prefs, seed);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Commands.Run(line);
			if (line.Trim() == "quit") break;
		}
		// As the engine does on quitting, the saved game is written, so the next start finds it.
		PlayerPrefs.Save();
	}
}
