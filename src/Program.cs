using UnityEngine;
using System;

/// <summary>
/// The start: registers the scenes, creates the objects that live across them, opens MainMenu or
/// the scene named on the command line, and plays the input commands read from stdin.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		Start(args.Length > 0 ? args[0] : "MainMenu");
		Player.Run(Console.In);
	}

	public static void Start (string scene)
	{
		Player.Register("MainMenu", SceneBuilder.MainMenu);
		Player.Register("Game", SceneBuilder.Game);
		Player.Register("Statistics", SceneBuilder.Statistics);

		GameObject thinkGear = new GameObject("ThinkGear");
		thinkGear.AddComponent<DataController>();
		thinkGear.AddComponent<ConnectionController>();
		thinkGear.AddComponent<DontDestroyOnLoad>();
		GameObject dataLogger = new GameObject("DataLogger");
		dataLogger.AddComponent<TrainerDatabase>();
		dataLogger.AddComponent<PreserveOnReload>();
		// The panel keeps itself across scenes.
		new GameObject("Connection Panel").AddComponent<SignalQualityMeter>().signalTextures = new Texture2D[] {
			new Texture2D(32, 32) { name = "signal 0" }, new Texture2D(32, 32) { name = "signal 1" }, new Texture2D(32, 32) { name = "signal 2" },
			new Texture2D(32, 32) { name = "signal 3" }, new Texture2D(32, 32) { name = "signal 4" }, new Texture2D(32, 32) { name = "signal 5" } };

		Player.Load(scene);
	}
}
