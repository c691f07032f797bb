using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game world for each test: an empty data folder, the layout, the first scene.
public static class World
{
	public static string Start()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Messenger.Cleanup();
		PlayerCommands.Boot();
		return data;
	}

	public static string Do(string command) { return PlayerCommands.Execute(command, false); }

	public static GameObject Find(string path) { return PlayerCommands.Find(path); }
}
