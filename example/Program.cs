using System;
using UnityEngine;

/// <summary>The host's start: registers the scenes, loads the first one and runs the commands read from standard input.</summary>
public static class Program
{
	public static int Main (string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : Scenes.First);
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Host.Run(line);
			if (output == null) break;
			if (output != "") Console.WriteLine(output);
		}
		return 0;
	}
}
