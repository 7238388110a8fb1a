// The start of the game on the engine stand-in:
//   dotnet run --project example -- [--prefs FILE] [--platform NAME] [--seed N]
// then one command a line on standard input (see Host.Run and the README).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "playerprefs.json";
		RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		int? seed = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs")
				prefs = args[i + 1];
			else if (args[i] == "--platform")
				platform = Enum.Parse<RuntimePlatform>(args[i + 1], true);
			else if (args[i] == "--seed")
				seed = int.Parse(args[i + 1]);
		}
		Host.Start(prefs, platform, seed);
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string read;
			while ((read = Console.ReadLine()) != null)
				lines.Add(read);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		// While a network connection is up the game goes on between commands, as the peers' do.
		while (!lines.IsCompleted)
		{
			string line;
			if (Network.isServer || Network.isClient ? lines.TryTake(out line) : lines.TryTake(out line, Timeout.Infinite))
			{
				if (!Host.Run(line, Console.Out))
					return;
			}
			else if (Network.isServer || Network.isClient)
				Host.Frame();
		}
		UnityEngine.Application.Quit();
	}
}
