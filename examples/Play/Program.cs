// The host: builds the scene of the mode named on the command line and runs the player loop on
// commands read from standard input, one a line (see Host.Do).
using System;
using UnityEngine;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string mode = args.Length > 0 ? args[0] : "";
			if (!Host.Load(mode))
			{
				Console.Error.WriteLine("usage: Play MODE, MODE one of: " + string.Join(", ", Host.Modes.Keys));
				return 2;
			}
			Scene.Step(); // the scene's first frame, before the player's first command
			string line;
			while (!Scene.Quit && (line = Console.ReadLine()) != null)
			{
				try { Host.Do(line); }
				catch (Exception e) { Console.WriteLine("? " + e.Message); }
			}
			return 0;
		}
	}
}
