using System;
using UnityEngine;

/// <summary>
/// `dotnet run --project host`: boots the game, then runs one typed command a line until `quit` or
/// the end of input. One frame runs before each command and one after a tap, pause or resume;
/// `wait S` runs more. Debug.Log lines print as they happen.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Boot.Start();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			EngineHost.Step();
			string output = Commands.Run(line);
			if (output == null)
			{
				break;
			}
			if (output.Length > 0)
			{
				Console.WriteLine(output);
			}
		}

		// Answers from the services' threads (a sign-in, a save) still land, as the app keeps running.
		for (int i = 0; i < 50; i++)
		{
			System.Threading.Thread.Sleep(10);
			EngineHost.Step();
		}
	}
}
