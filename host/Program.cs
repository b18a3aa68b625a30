using System;
using UnityEngine;

/// <summary>The start: Unity's part and no more. Registers the scene builders, loads "Start", runs typed commands.</summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.LoadNow("Start");
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			try { Console.Write(Shell.Execute(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		Engine.SendToAll("OnApplicationQuit", null);
	}
}
