using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new start of the game, as the host makes it, on its own data folder.</summary>
public static class TestGame
{
	/// <summary>The game server stand-in of this start, on a free loopback port.</summary>
	public static GameServer.Server server;

	public static void Start(string serverStore = null)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
		server?.Stop();
		server = new GameServer.Server(serverStore);
		server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		Engine.Reset();
		NewProcess();
		Scenes.Register();
		Engine.LoadNow("Start");
	}

	static System.Collections.Generic.Dictionary<FieldInfo, object> initialStatics;

	/// <summary>The game's static fields as a new process has them (their values after the static initializers ran,
	/// which run again: a list or object that the last start changed in place is made anew).</summary>
	static void NewProcess()
	{
		if (initialStatics == null)
		{
			initialStatics = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(MainManager).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
			}
		}
		foreach (var f in initialStatics) f.Key.SetValue(null, f.Value);
		// the static initializers run again, called as IL (a reflected type initializer runs only once)
		foreach (Type t in initialStatics.Keys.Select(f => f.DeclaringType).Distinct().Where(t => t.TypeInitializer != null))
		{
			DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = init.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			init.Invoke(null, null);
		}
	}

	/// <summary>The player quits and starts again on the same phone (same data folder and server).</summary>
	public static void Restart()
	{
		Engine.SendToAll("OnApplicationQuit", null);
		Engine.Reset();
		NewProcess();
		Scenes.Register();
		Engine.LoadNow("Start");
	}

	/// <summary>What Debug.Log writes while the commands run.</summary>
	public static string Log(Action run)
	{
		TextWriter was = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(was); }
		return log.ToString();
	}

	/// <summary>Runs frames until the condition holds (web answers come in real time), at most about five seconds.</summary>
	public static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep(10);
		}
		Assert.True(done(), "timed out");
	}

	/// <summary>Host commands, one a line; what they print.</summary>
	public static string Run(params string[] lines)
	{
		StringBuilder sb = new StringBuilder();
		foreach (string line in lines) sb.Append(Shell.Execute(line));
		return sb.ToString();
	}
}
