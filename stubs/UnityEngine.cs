// Stand-in for the Unity engine (UnityEngine.dll), which is not rebuilt: only the types and members
// that the scripts call. Nothing is rendered; the Player in Player.cs runs the frames and prints
// what each one draws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null reference is false here. Unity's Object also converts to false once it has
		/// been destroyed.
		/// </summary>
		public static implicit operator bool(Object o) { return (object)o != null; }

		// Keeps the whole object of a component alive across scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).kept = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return GameObject.all.Cast<Object>().Concat(GameObject.all.SelectMany(g => g.components))
				.Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			Player.Added(component);
			return component;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public static GameObject Find(string name) { return all.FirstOrDefault(g => g.name == name); }

		/// <summary>
		/// The options are ignored, so nothing is logged when no component has the method, unlike
		/// Unity with RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component component in components.ToArray())
				Player.Call(component, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;
		internal int guiDepth;

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public void Invoke(string methodName, float time) { Player.Schedule(this, methodName, time, -1); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.Schedule(this, methodName, time, repeatRate); }

		public void CancelInvoke(string methodName) { Player.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, so AddComponent adds no required component, unlike Unity, which
		/// adds it along with the script.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class Material : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play() { Player.Draw("sound: " + clip.name); }
	}

	public class LineRenderer : Component
	{
		public Material material;
		Vector3[] positions = new Vector3[0];

		// Width and colours only matter to a renderer.
		public void SetWidth(float start, float end) { }

		public void SetColors(Color start, Color end) { }

		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public override string ToString()
		{
			return name + ": " + string.Join(" ", positions.Select(p => p.x.ToString("0.#") + "," + p.y.ToString("0.#")));
		}
	}

	public class Camera : Component
	{
		/// <summary>
		/// This is a fixed camera, where Unity returns the first enabled camera tagged MainCamera,
		/// or null.
		/// </summary>
		public static Camera main = new Camera();

		// Nothing is rendered, so screen and world coordinates are the same.
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : zero; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return a + -b; }
		public static Vector3 operator -(Vector3 a) { return a * -1; }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		// The unsigned angle in degrees.
		public static float Angle(Vector3 from, Vector3 to)
		{
			float cos = (from.x * to.x + from.y * to.y + from.z * to.z) / (from.magnitude * to.magnitude);
			return (float)(Math.Acos(Mathf.Clamp(cos, -1, 1)) * 180 / Math.PI);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString() { return string.Format("({0:0},{1:0} {2:0}x{3:0})", x, y, width, height); }

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
	}

	public struct Matrix4x4 { }

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		// A critically damped spring that reaches target in about smoothTime seconds.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			// There is no maxSpeed clamp or overshoot check here, unlike Unity's SmoothDamp, which
			// keeps the value from passing the target.
			float omega = 2 / Math.Max(0.0001f, smoothTime);
			float x = omega * Time.deltaTime;
			float exp = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			return target + (change + temp) * exp;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime, time;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1024 by 768, where Unity reports the current screen or window size.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public static class Input
	{
		internal static string key;

		/// <summary>
		/// An unknown key name just gives false here, while Unity throws for it.
		/// </summary>
		public static bool GetKeyDown(string name) { return name == key; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public enum RuntimePlatform { WindowsPlayer, LinuxPlayer }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Application
	{
		/// <summary>
		/// This stub always reports LinuxPlayer, while Unity reports the platform that is actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "MathTrainer");

		// The scene loads at the end of the frame.
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
	}
}
