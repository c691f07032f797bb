using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game world for each test: an empty data folder, the layout, the first scene.
public static class World
{
	public static GameServer server;

	// withServer: a new server stand-in on a free port of this machine, given to the game as GAME_SERVER.
	public static string Start(bool withServer = false)
	{
		if (server != null) server.Stop();
		server = null;
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		string address = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		if (withServer) { server = new GameServer(address + "/"); server.Start(); }
		Environment.SetEnvironmentVariable("GAME_SERVER", address);
		string data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(data);
		Environment.SetEnvironmentVariable("GAME_DATA", data);
		Boot();
		return data;
	}

	// The game started again in this process, as a new process would find it: no listeners, openURL off.
	public static void Boot()
	{
		Messenger.Cleanup();
		GameKey.openURL = false;
		PlayerCommands.Boot();
	}

	public static string Do(string command) { return PlayerCommands.Execute(command, false); }

	public static GameObject Find(string path) { return PlayerCommands.Find(path); }
}
