using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as Main does, on an empty data folder, and steps its frames.
/// </summary>
public abstract class Play : IDisposable
{
	// The shipped settings, restored after each test.
	static Dictionary<FieldInfo, object> settings = typeof(UserStatus).GetFields().ToDictionary(f => f, f => f.GetValue(null));
	// Takes the snapshot before the first test, not at the first Dispose.
	static Play() { }
	protected string data = Directory.CreateTempSubdirectory().FullName;
	// Serial ports run in real time; the rest steps 0.1 s frames at once.
	protected bool realTime;

	protected void Open(string scene)
	{
		Player.Reset();
		Application.persistentDataPath = data;
		Program.Start(scene);
	}

	protected List<string> Step(string command)
	{
		Player.Apply(command);
		return Frame();
	}

	protected List<string> Frame()
	{
		if (realTime) Thread.Sleep(100);
		return Player.Frame(0.1f);
	}

	protected List<string> Wait(float seconds)
	{
		List<string> screen = Frame();
		for (float time = 0.1f; time < seconds; time += 0.1f) screen = Frame();
		return screen;
	}

	protected List<string> WaitFor(string item, float seconds = 10)
	{
		for (float time = 0; time < seconds; time += 0.1f) {
			List<string> screen = Frame();
			if (screen.Exists(line => line.StartsWith(item))) return screen;
		}
		throw new Xunit.Sdk.XunitException("not drawn within " + seconds + " s: " + item);
	}

	protected T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public virtual void Dispose()
	{
		foreach (KeyValuePair<FieldInfo, object> setting in settings) setting.Key.SetValue(null, setting.Value);
		Directory.Delete(data, true);
	}
}
