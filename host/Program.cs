using System;
using UnityEngine;

/// <summary>The start: Unity's part and no more. Registers the scene builders, loads "Start", runs typed commands.</summary>
public static class Program
{
	public static void Main()
	{
		// ゲームサーバーの代わり: GAME_SERVER_URL の示すループバックのポートで待ち、プレイヤーのデータは GAME_SERVER_DATA に保存する
		GameServer.Server server = new GameServer.Server(Settings.Get("GAME_SERVER_DATA", System.IO.Path.Combine(Application.persistentDataPath, "gameserver.json")));
		server.Start(new Uri(Settings.Get("GAME_SERVER_URL", "http://127.0.0.1:18080")).Port);
		Scenes.Register();
		Engine.LoadNow("Start");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			try { Console.Write(Shell.Execute(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		Engine.SendToAll("OnApplicationQuit", null);
		server.Stop();
	}
}
