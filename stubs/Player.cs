// Stand-in for the Unity player (part of the engine, not rebuilt): loads scenes from the builders
// registered with it, runs the frames (Start, Update, due invokes, OnGUI) and prints what each frame
// draws after each input command read from a reader, one a line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Player
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		internal static List<Invocation> invokes = new List<Invocation>();
		internal static string pendingLevel, typed;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Component> waiting;
		static List<string> screen = new List<string>();
		static string clicked, scene;

		public static void Register(string name, Action build) { scenes[name] = build; }

		// Destroys every object, for a fresh start in the same process.
		public static void Reset()
		{
			GameObject.all.Clear();
			invokes.Clear();
			Time.time = 0;
			pendingLevel = null;
		}

		// Destroys what is not kept and builds the scene. Awake waits until the builder returns,
		// as Unity loads a scene's fields before Awake.
		public static void Load(string name)
		{
			GameObject.all.RemoveAll(g => !g.kept);
			invokes.RemoveAll(i => !i.target.gameObject.kept);
			scene = name;
			waiting = new List<Component>();
			scenes[name]();
			List<Component> built = waiting;
			waiting = null;
			foreach (Component component in built) Call(component, "Awake", null);
		}

		internal static void Added(Component component)
		{
			if (waiting != null) waiting.Add(component);
			else Call(component, "Awake", null);
		}

		internal static void Schedule(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + time, repeat = repeat });
		}

		// Calls a script's method, with the value where it takes one; an exception is logged and the
		// frame goes on, as in Unity.
		internal static void Call(Component component, string method, object value)
		{
			MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			if (info == null) return;
			try {
				info.Invoke(component, info.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}

		internal static void Draw(string item) { screen.Add(item); }

		internal static bool Clicked(string text) { return text.Trim() == clicked; }

		internal static bool Button(string text)
		{
			Draw("[" + text + "]");
			return Clicked(text);
		}

		// Runs one frame and returns what it drew.
		public static List<string> Frame(float deltaTime)
		{
			screen = new List<string>();
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<Component> components = GameObject.all.SelectMany(g => g.components).ToList();
			List<MonoBehaviour> scripts = components.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start", null);
			}
			foreach (MonoBehaviour script in scripts) Call(script, "Update", null);
			foreach (Invocation invocation in invokes.Where(i => i.due <= Time.time).ToList()) {
				if (!invokes.Contains(invocation)) continue;
				if (invocation.repeat >= 0) invocation.due += invocation.repeat;
				else invokes.Remove(invocation);
				Call(invocation.target, invocation.method, null);
			}
			foreach (LineRenderer line in components.OfType<LineRenderer>()) Draw(line.ToString());
			// Higher GUI.depth draws first, as set by each script's last OnGUI.
			foreach (MonoBehaviour script in scripts.OrderByDescending(s => s.guiDepth).ToList()) {
				GUI.depth = 0;
				Call(script, "OnGUI", null);
				script.guiDepth = GUI.depth;
			}
			Input.key = clicked = typed = null;
			Event.current = new Event { mousePosition = Event.current.mousePosition };
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
			return screen;
		}

		// One input command for the next frame: key NAME, click TEXT, type TEXT, mouse down|move|up X Y.
		public static void Apply(string command)
		{
			string[] words = command.Trim().Split(' ');
			string rest = command.Trim().Substring(words[0].Length).Trim();
			if (words[0] == "key") Input.key = rest;
			else if (words[0] == "click") clicked = rest;
			else if (words[0] == "type") typed = rest;
			else if (words[0] == "mouse" && words.Length == 4) {
				Event.current.type = words[1] == "down" ? EventType.MouseDown : words[1] == "up" ? EventType.MouseUp : EventType.MouseMove;
				Event.current.mousePosition = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
			} else Debug.Log("Unknown command: " + command);
		}

		// Runs frames in real time, about 30 a second, until the input ends; after each command,
		// and at the end of each wait, prints that frame's screen.
		public static void Run(TextReader input)
		{
			BlockingCollection<string> commands = new BlockingCollection<string>();
			new Thread(() => {
				string line;
				while ((line = input.ReadLine()) != null) commands.Add(line);
				commands.CompleteAdding();
			}) { IsBackground = true }.Start();
			Stopwatch clock = Stopwatch.StartNew();
			double last = 0, waitUntil = 0;
			bool print = true;
			List<string> sounds = new List<string>();
			while (true) {
				double now = clock.Elapsed.TotalSeconds;
				string shown = scene;
				List<string> drawn = Frame((float)(now - last));
				last = now;
				// A sound lasts past its frame, so one played in a frame not printed shows in the next.
				sounds.AddRange(drawn.Where(item => item.StartsWith("sound: ")));
				if (print && now >= waitUntil) {
					Console.WriteLine("--- " + shown + " " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + "s");
					foreach (string item in sounds.Concat(drawn.Where(item => !item.StartsWith("sound: ")))) Console.WriteLine(item);
					sounds.Clear();
					print = false;
				}
				string command;
				if (!print && now >= waitUntil) {
					if (commands.TryTake(out command)) {
						print = true;
						if (command.StartsWith("wait ")) waitUntil = now + double.Parse(command.Substring(5), CultureInfo.InvariantCulture);
						else Apply(command);
					} else if (commands.IsCompleted) break;
				}
				Thread.Sleep(33);
			}
			foreach (MonoBehaviour script in GameObject.all.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				Call(script, "OnApplicationQuit", null);
		}
	}
}
