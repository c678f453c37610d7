/*
 * Builds each scene that Program registers with the Player. Each method creates GameObjects, adds
 * the scripts and fills their inspector fields with blank textures, fonts and clips and with fixed
 * screen positions. Game and Statistics both get an operation display from Operation. Blank gives
 * every texture a name so the GUI stub can print it when the texture is drawn.
 */
using UnityEngine;

/// <summary>
/// Builds each scene with the components and inspector values its scene file holds. Art, fonts
/// and sounds are blank placeholders named for what they show.
/// </summary>
public static class SceneBuilder
{
	public static void MainMenu ()
	{
		MenuController menu = new GameObject("Main Menu").AddComponent<MenuController>();
		menu.background = Blank("background", 1024, 768);
		menu.banner = Blank("banner", 512, 128);
	}

	public static void Game ()
	{
		GameObject game = new GameObject("Game");
		// The game's length is in seconds, so this is a 60-second timed game, the same as
		// GameRunner's own default.
		game.AddComponent<GameRunner>().gameLength = 60;
		OperationDisplay display = Operation(game, new Vector3(362, 100, 0));
		// Only the game scene turns the cursor on; the Statistics display keeps its default.
		display.enableCursor = true;
		MathGameController controller = game.AddComponent<MathGameController>();
		// These names are what AudioSource.Play prints when one of these clips is played.
		controller.correctSound = new AudioClip { name = "correct" };
		controller.wrongSound = new AudioClip { name = "wrong" };
		game.AddComponent<MathGameGUI>();

		HeadsetThermometer thermometer = new GameObject("Attention Meter").AddComponent<HeadsetThermometer>();
		// The texture's own 1 by 1 size is never printed; DrawTexture prints the rect it is drawn
		// in.
		thermometer.background = Blank("attention bar", 1, 1);
		thermometer.position = new Rect(25, 710, 400, 25);
	}

	public static void Statistics ()
	{
		GameObject statistics = new GameObject("Statistics");
		statistics.AddComponent<StatisticsController>();
		StatisticsGUI gui = statistics.AddComponent<StatisticsGUI>();
		gui.scoreFont = new Font("score");
		gui.labelFont = new Font("labels");
		gui.buttonTextures = new Texture2D[] { Blank("first", 16, 16), Blank("previous", 16, 16), Blank("next", 16, 16), Blank("last", 16, 16) };

		GraphDisplay graph = statistics.AddComponent<GraphDisplay>();
		graph.position = new Rect(50, 480, 600, 150);
		graph.dataValues = new float[0];
		graph.problemEvents = new ProblemEvent[0];
		graph.lineMaterial = new Material();
		graph.background = Blank("graph background", 600, 150);
		graph.cursor = Blank("graph cursor", 15, 15);
		graph.dragCursor = Blank("drag cursor", 15, 15);
		graph.eventIndicator = Blank("event marker", 1, 1);
		// Colour components are r, g, b and a from 0 to 1: green for correct, red for incorrect,
		// white for problems and half-transparent white for hover.
		graph.correctIndicatorColor = new Color(0, 1, 0, 1);
		graph.incorrectIndicatorColor = new Color(1, 0, 0, 1);
		graph.problemIndicatorColor = new Color(1, 1, 1, 1);
		graph.hoverIndicatorColor = new Color(1, 1, 1, 0.5f);
		graph.dragIndicatorColor = new Color(1, 1, 0, 1);

		// Statistics gets its own operation display at (50, 20), apart from the game's display at
		// (362, 100).
		Operation(statistics, new Vector3(50, 20, 0));
		CorrectIndicator indicator = statistics.AddComponent<CorrectIndicator>();
		indicator.correct = Blank("correct", 64, 64);
		indicator.incorrect = Blank("incorrect", 64, 64);
		indicator.position = new Vector3(300, 340, 0);
		SessionBadge badge = statistics.AddComponent<SessionBadge>();
		badge.badgeBackground = Blank("badge", 100, 100);
		badge.position = new Vector3(820, 60, 0);
		badge.badgeFont = new Font("badge");
	}

	/// <summary>
	/// The operator textures follow ProblemEvent.Operands: add, subtract, multiply, divide.
	/// </summary>
	static OperationDisplay Operation (GameObject target, Vector3 position)
	{
		OperationDisplay display = target.AddComponent<OperationDisplay>();
		display.numericFont = new Font("numbers");
		display.operators = new Texture2D[] { Blank("plus", 128, 128), Blank("minus", 128, 128), Blank("times", 128, 128), Blank("divide", 128, 128) };
		display.answerBackground = Blank("answer background", 300, 150);
		display.position = position;
		return display;
	}

	public static Texture2D Blank (string name, int width, int height)
	{
		// GUI.DrawTexture prints this name, and it skips a texture whose name is empty, so every
		// drawn texture needs one.
		return new Texture2D(width, height) { name = name };
	}
}
