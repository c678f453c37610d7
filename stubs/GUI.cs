// Stand-in for Unity's immediate-mode GUI (part of the engine, not rebuilt): each call that draws
// adds a line to the frame's screen; layout calls draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperCenter, UpperRight, LowerCenter }

	public enum ScaleMode { ScaleAndCrop }

	public enum EventType { MouseDown, MouseUp, MouseMove, Repaint }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
		public Vector2 mousePosition;
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class RectOffset
	{
		public int bottom;
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset margin = new RectOffset();
		public bool wordWrap;
		public TextAnchor alignment;
		public float fixedHeight;
	}

	public class GUISkin : Object
	{
		public Font font;
		Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		/// <summary>
		/// An unknown name gets a new empty style here, while Unity logs an error for it.
		/// </summary>
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.ContainsKey(styleName)) styles[styleName] = new GUIStyle();
			return styles[styleName];
		}

		/// <summary>
		/// Creates a style for an unknown name, as GetStyle does here, unlike Unity, where
		/// FindStyle returns null for it.
		/// </summary>
		public GUIStyle FindStyle(string styleName) { return GetStyle(styleName); }
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent(string text, Texture image)
		{
			this.text = text;
			this.image = image;
		}
	}

	public class GUILayoutOption { }

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		public static Matrix4x4 matrix;

		// Prints the name and the rect, where the size can carry a value, as a bar's width does.
		public static void DrawTexture(Rect position, Texture image)
		{
			if (!string.IsNullOrEmpty(image.name)) Player.Draw(image.name + " " + position);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }

		public static void Label(Rect position, string text) { Player.Draw(text); }

		public static void Label(Rect position, string text, GUIStyle style) { Player.Draw(text); }
	}

	public static class GUIUtility
	{
		// Nothing is rendered, so a rotation changes nothing that is printed.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) { Player.Draw(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Player.Draw(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Player.Draw(image.name); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Player.Button(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Player.Button(text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return Player.Button(content.text); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			if (Player.Clicked(text)) value = !value;
			Player.Draw((value ? "[x] " : "[ ] ") + text.Trim());
			return value;
		}

		public static string TextField(string text, params GUILayoutOption[] options) { return TextField(text, int.MaxValue); }

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			if (Player.typed != null) text = Player.typed.Length > maxLength ? Player.typed.Substring(0, maxLength) : Player.typed;
			Player.Draw("<" + text + ">");
			return text;
		}
	}
}
