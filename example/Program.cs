// Plays the game in the engine stand-in: loads "Intro", then reads commands from standard input,
// one a line: look, click TEXT, key K, button B, axis NAME VALUE, wait SECONDS, quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.Reset();
		Scenes.Register();
		Host.LoadLevel("Intro");
		Host.Step();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			string[] words = line.Split(new char[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				case "look":
					Console.WriteLine("level " + Host.LoadedLevel + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
					foreach (Drawn drawn in Host.Drawn) Console.WriteLine("  " + drawn);
					break;
				case "click":
					if (!Host.Click(rest)) Console.WriteLine("no button \"" + rest + "\" on screen");
					// The frame that takes the click, and the one that draws what it did.
					Host.Step(2);
					break;
				case "key":
					Host.PressKey(rest);
					Host.Step();
					break;
				case "button":
					Host.PressButton(rest);
					Host.Step();
					break;
				case "axis":
					int space = rest.LastIndexOf(' ');
					float value;
					if (space < 0 || !float.TryParse(rest.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
						Console.WriteLine("usage: axis NAME VALUE");
					else
						Host.SetAxis(rest.Substring(0, space), value);
					break;
				case "wait":
					float seconds;
					if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Host.Wait(seconds);
					else Console.WriteLine("usage: wait SECONDS");
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
	}
}
