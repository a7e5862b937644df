// The start: plays Unity's part for Fallen World, reading commands from standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace FallenWorld.Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			// The save path is used only when --save is followed by another argument.
			int save = Array.IndexOf(args, "--save");
			if (save >= 0 && save + 1 < args.Length) PlayerPrefs.FilePath = args[save + 1];
			Game.Start(args.Contains("--cheat"));
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				// Blank lines and lines starting with # are skipped without being echoed.
				var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				// Numbers are parsed with the invariant culture. A bad number throws
				// FormatException and a missing argument throws IndexOutOfRangeException, either
				// of which ends the run.
				float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
				switch (w[0])
				{
					case "wait": Game.Wait(F(1)); break;
					case "mouse": Game.Mouse(F(1), F(2)); break;
					// Button numbers go through the float parser and are truncated, so "0.9" means
					// button 0.
					case "down": Game.Down((int)F(1)); break;
					case "up": Game.Up((int)F(1)); break;
					case "click": Game.Click(F(1), F(2)); break;
					case "key": Game.Key(w[1]); break;
					case "size": Game.Size((int)F(1), (int)F(2)); break;
					case "show": Console.WriteLine(Game.Show()); break;
					case "quit": return;
					default: Console.WriteLine("unknown command: " + w[0]); break;
				}
			}
		}
	}
}
