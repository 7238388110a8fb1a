using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Another copy of the game: the example as its own process with its own prefs file, fed typed commands.</summary>
sealed class Peer : IDisposable
{
	readonly Process process;
	readonly List<string> output = new List<string>();

	/// <summary>Starts it with that player name and opens its multiplayer panel.</summary>
	public Peer(string name)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Example.dll"), "--prefs", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"), "--seed", "2" })
			start.ArgumentList.Add(arg);
		process = Process.Start(start);
		process.OutputDataReceived += (sender, e) =>
		{
			lock (output)
				output.Add(e.Data ?? string.Empty);
		};
		process.BeginOutputReadLine();
		process.ErrorDataReceived += (sender, e) =>
		{
			lock (output)
				output.Add("ERR " + e.Data);
		};
		process.BeginErrorReadLine();
		Do("click Settings", "type MultiplayerNameBox " + name, "click Back", "click Multiplayer");
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands)
			process.StandardInput.WriteLine(command);
		process.StandardInput.Flush();
	}

	/// <summary>Runs the peer until text is on its screen, at most that many frames, while this copy goes on; true when it showed, null when the peer did not answer.</summary>
	public bool? Until(string text, int frames = 1000)
	{
		int mark;
		lock (output)
			mark = output.Count;
		Do("until " + text + " " + frames);
		Game.RunUntil(() => Answer(mark) != null);
		return Answer(mark)?.StartsWith("found");
	}

	string Answer(int mark)
	{
		lock (output)
			return output.Skip(mark).FirstOrDefault(l => l.StartsWith("found after") || l.StartsWith("not found after"));
	}

	public void Dispose()
	{
		Do("quit");
		if (!process.WaitForExit(10000))
			process.Kill();
	}
}
