using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

/// <summary>
/// The player's settings, read from settings.json beside the program; each entry there overrides
/// the default of the field of the same name.
/// </summary>
public static class UserStatus
{
	public enum GameTypes {Math, Questions};

	/// <summary>
	/// Math is the timed game; Questions ends after the set number of problems.
	/// </summary>
	public static GameTypes gameType = GameTypes.Math;
	public static int problems = 10;
	public static bool enableAdd = true;
	public static bool enableSubtract = true;
	public static bool enableMultiply = true;
	public static bool enableDivide = true;
	public static int lowerOperandRange = 1;
	public static int upperOperandRange = 10;
	public static int multiplicationUpperOperandRange = 10;
	public static bool isSoundEnabled = true;
	public static bool isAdvancedModeEnabled = false;

	static UserStatus ()
	{
		JsonSerializerOptions options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
		string path = Path.Combine(AppContext.BaseDirectory, "settings.json");
		foreach(JsonProperty setting in JsonDocument.Parse(File.ReadAllText(path)).RootElement.EnumerateObject()) {
			FieldInfo field = typeof(UserStatus).GetField(setting.Name);
			field.SetValue(null, setting.Value.Deserialize(field.FieldType, options));
		}
	}
}
