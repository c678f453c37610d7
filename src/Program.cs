using UnityEngine;
using System;
using System.Linq;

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
		new GameObject("Connection Panel").AddComponent<SignalQualityMeter>().signalTextures =
			Enumerable.Range(0, 6).Select(level => SceneBuilder.Blank("signal " + level, 32, 32)).ToArray();

		Player.Load(scene);
	}
}
