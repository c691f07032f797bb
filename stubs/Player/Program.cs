// The player that stands in for the Unity host: boots the first scene, steps frames about 30 a second, runs stdin commands between frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		var lines = new ConcurrentQueue<string>();
		bool eof = false;
		var reader = new Thread(() =>
		{
			string l;
			while ((l = Console.In.ReadLine()) != null) lines.Enqueue(l);
			eof = true;
		}) { IsBackground = true };
		EngineHost.webWaitMs = 0;
		PlayerCommands.Boot();
		reader.Start();
		var clock = Stopwatch.StartNew();
		long next = 0;
		while (!PlayerCommands.quit && !EngineHost.quitRequested)
		{
			string line;
			if (lines.TryDequeue(out line))
			{
				string o = PlayerCommands.Execute(line, true);
				if (!string.IsNullOrEmpty(o)) Console.WriteLine(o);
				Console.Out.Flush();
				next = clock.ElapsedMilliseconds;
				continue;
			}
			if (Volatile.Read(ref eof) && lines.IsEmpty) break;
			EngineHost.Step(PlayerCommands.FrameTime);
			next += (long)(PlayerCommands.FrameTime * 1000);
			long ms = next - clock.ElapsedMilliseconds;
			if (ms > 0) Thread.Sleep((int)ms); else next = clock.ElapsedMilliseconds;
		}
		Console.Out.Flush();
		Environment.Exit(0);
		return 0;
	}
}
