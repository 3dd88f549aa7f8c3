// The start: does the engine's part headless. Builds the scenes, then reads one command a line from
// standard input (see Commands) until the input ends or the game quits. All other output is the game's log.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main() {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		int seed;
		EngineHost.Reset(int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out seed) ? seed : 0);
		Scenes.RegisterAll();
		EngineHost.LoadScene("TitleScene");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
			string answer = Commands.Execute(line);
			if (answer.Length > 0) {
				Console.WriteLine(answer);
			}
		}
	}
}
