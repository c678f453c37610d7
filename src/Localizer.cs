using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

/// <summary>
/// The English strings, Content[section][key], from english.json beside the program, and the GUI
/// skins by name.
/// </summary>
public static class Localizer
{
	public static Dictionary<string, Dictionary<string, string>> Content =
		JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "english.json")));

	// Blank placeholders: the skin assets are not among these files.
	public static Dictionary<string, GUISkin> Skins = new Dictionary<string, GUISkin> {
		{"GameGUI", new GUISkin()},
		{"nsskin", new GUISkin()}
	};
}
