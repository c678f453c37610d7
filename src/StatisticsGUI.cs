/*
 * Shows a stored training session. A bottom bar returns to the menu, steps between sessions and
 * starts a game; a table lists score, correct and incorrect counts, average attention and start
 * time; and OperationDisplay, CorrectIndicator and GraphDisplay show one problem event at a time.
 * Sessions come from StatisticsController. After each session change, ReloadDisplay takes its
 * events and attention values and rewinds to the first event, and ReloadOperation then shows the
 * selected event. Left and right arrows step through events, and the graph follows the same index.
 * When the controller is empty, only a no-data message and the bar are shown.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(GraphDisplay))]
[RequireComponent(typeof(OperationDisplay))]
[RequireComponent(typeof(StatisticsController))]
[RequireComponent(typeof(CorrectIndicator))]
public class StatisticsGUI : MonoBehaviour 
{
	public Font scoreFont;
	public Font labelFont;
	public Texture2D[] buttonTextures;
	public StatisticsController controller;
	
	private OperationDisplay operationDisplay;
	private CorrectIndicator indicator;
	private GraphDisplay graph;
	private string debugText;
	/// <summary>
	/// Index into events for the problem shown; UpdateEventIndex keeps it within the array.
	/// </summary>
	private int eventIndex = 0;
	public ProblemEvent[] events;
	private ProblemEvent activeEvent;
	private GUIStyle scoreStyle, labelStyle, labelValueStyle;
	private GUISkin skin;
	private string[] labels;
	private int buttonHeight = 35;
	private TrainerDatabase trainerDB;
	
	public virtual void Awake ()
	{
		controller = gameObject.GetComponent<StatisticsController>();
		operationDisplay = (OperationDisplay)gameObject.GetComponent(typeof(OperationDisplay));
		indicator = (CorrectIndicator)gameObject.GetComponent(typeof(CorrectIndicator));
		graph = (GraphDisplay)gameObject.GetComponent(typeof(GraphDisplay));
		skin = Localizer.Skins["GameGUI"];
		scoreStyle = new GUIStyle();
		scoreStyle.font = scoreFont;
		scoreStyle.normal.textColor = Color.white;
		scoreStyle.margin.bottom = 20;
		scoreStyle.alignment = TextAnchor.UpperRight;
		scoreStyle.fixedHeight = 60;
		labelStyle = skin.GetStyle("StatsLabel");
		labelValueStyle = new GUIStyle();
		labelValueStyle.font = labelFont;
		labelValueStyle.normal.textColor = Color.white;
		labelValueStyle.margin.bottom = 10;
		labelValueStyle.alignment = TextAnchor.UpperRight;
		labelValueStyle.fixedHeight = 30;
		trainerDB = GameObject.Find("DataLogger").GetComponent<TrainerDatabase>();
	}
	
	public virtual void Start ()
	{
		// With no data, the operation display stays hidden and the graph is not switched on.
		if(!controller.IsEmpty) {
			ReloadDisplay();
			ReloadOperation();
			operationDisplay.disableDisplay = false;
			graph.drawGraph = true;
		} else {
			operationDisplay.disableDisplay = true;
		}
		
		// The order must match the values passed alongside in OnGUI: correct, incorrect, average
		// attention.
		labels = new string[] {
			Localizer.Content["game"]["correct"],
			Localizer.Content["game"]["incorrect"],
			Localizer.Content["game"]["avgatt"],
		};
	}
	
	public virtual void Update ()
	{
		if(!controller.IsEmpty) {
			if(Input.GetKeyDown("left"))
				UpdateEventIndex(eventIndex - 1);
			else if(Input.GetKeyDown("right"))
				UpdateEventIndex(eventIndex + 1);
			graph.currentEventIndex = eventIndex;
		}
	}
	
	public virtual void UpdateEventIndex (object newIndex)
	{
		// The argument is cast to int and clamped, so with 5 events an index of -1 becomes 0 and 7
		// becomes 4.
		eventIndex = Mathf.Clamp((int)newIndex,0,events.Length-1);
		ReloadOperation();
	}
	
	public virtual void OnGUI ()
	{	
		// A full-height column whose flexible spaces center the no-data message and push the
		// button bar to the bottom.
		GUILayout.BeginVertical(GUILayout.Height(Screen.height));
			
		GUILayout.FlexibleSpace();
		if(controller.IsEmpty) {
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
				GUILayout.FlexibleSpace();
				GUILayout.Label(Localizer.Content["game"]["nodata"], labelStyle);
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal(GUI.skin.GetStyle("box"), GUILayout.Width(Screen.width));
		
		if(GUILayout.Button(Localizer.Content["statsnav"]["mainmenu"], GUILayout.Height(buttonHeight))) {
			Application.LoadLevel("MainMenu");
		}
		
		GUILayout.FlexibleSpace();
		
		if(!controller.IsEmpty) {
			GUILayout.Label(Localizer.Content["statsnav"]["title"], GUILayout.Width(65));
			
			// buttonTextures holds the icons for first, previous, next and last, in that order.
			// Each navigation button calls ReloadDisplay before ReloadOperation, because
			// ReloadDisplay resets the event index that ReloadOperation reads.
			if(GUILayout.Button(
				new GUIContent(Localizer.Content["statsnav"]["first"], buttonTextures[0]), 
				GUILayout.Height(buttonHeight))) 
			{
				controller.LoadFirst();
				ReloadDisplay();
				ReloadOperation();
			}

			if(GUILayout.Button(
				new GUIContent(Localizer.Content["statsnav"]["prev"], buttonTextures[1]), 
				GUILayout.Height(buttonHeight))) 
			{
				controller.LoadPrevious();
				ReloadDisplay();
				ReloadOperation();
			}
			
			if(GUILayout.Button(
				new GUIContent(Localizer.Content["statsnav"]["next"], buttonTextures[2]), 
				GUILayout.Height(buttonHeight))) 
			{
				controller.LoadNext();
				ReloadDisplay();
				ReloadOperation();
			}
			
			if(GUILayout.Button(
				new GUIContent(Localizer.Content["statsnav"]["last"], buttonTextures[3]), 
				GUILayout.Height(buttonHeight))) 
			{
				controller.LoadMostRecent();
				ReloadDisplay();
				ReloadOperation();
			}
			
			GUILayout.Space(10f);
			// The total number of stored sessions known to the database.
			GUILayout.Label(trainerDB.sessionIDs.Count + Localizer.Content["statsnav"]["found"], GUILayout.Width(75));

		}
		
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(Localizer.Content["statsnav"]["start"], GUILayout.Height(buttonHeight))) {
			Application.LoadLevel("Game");
		}
		
		GUILayout.Space(10f);
		
		GUILayout.EndHorizontal();
			
		GUILayout.EndVertical();
		
		#region table section
		if(!controller.IsEmpty) {
		// The table sits in a fixed 350 by 550 area, separate from the layout column above.
		GUILayout.BeginArea(new Rect(400,60,350,550));
			
			GUILayout.BeginVertical();
				
				GUILayout.BeginHorizontal();
				
					GUILayout.BeginVertical(GUILayout.Width(155));
						GUILayout.Label(Localizer.Content["game"]["score"], labelStyle);
					GUILayout.EndVertical();
					GUILayout.BeginVertical(GUILayout.Width(190));
						GUILayout.Label(controller.score.ToString(), scoreStyle);
					GUILayout.EndVertical();
				
				GUILayout.EndHorizontal();
				
				GenerateTable(labels,
					new string[] { 
						controller.correct.ToString(),
						controller.incorrect.ToString(),
						(controller.averageAttention >= 0) ? controller.averageAttention.ToString() : "n/a"
					}
				);
				
				GUILayout.Space(20f);
				
				GenerateTable(
					new string[] {
						Localizer.Content["game"]["starttime"]
					},
					new string[] {
						controller.sessionStart.ToString("M/d/yy h:mm tt")
					}
				);
				
					
			GUILayout.EndVertical();
			
		GUILayout.EndArea();
		}
		#endregion
	}

	public virtual void ReloadOperation ()
	{
		activeEvent = events[eventIndex];
		operationDisplay.SetValues(activeEvent);
		// An event whose answer is 0 shows no correct or incorrect mark.
		if(activeEvent.answer != 0)
			indicator.SetMode(activeEvent.isCorrect ? CorrectIndicator.CORRECT : CorrectIndicator.INCORRECT);
		else
			indicator.SetMode(CorrectIndicator.HIDE);
	}
	
	public virtual void ReloadDisplay ()
	{
		events = controller.problemEvents;
		eventIndex = 0;
		// Requires at least one event, since element 0 is read right after the index is rewound.
		activeEvent = events[eventIndex];
		graph.dataValues = controller.eSenseValues;
		graph.problemEvents = events;
	}
	
	public virtual void GenerateTable (string[] labels, string[] values)
	{
		// Pairs labels[i] with values[i] in two fixed-width columns, so values needs at least as
		// many entries as labels.
		for(int i = 0; i < labels.Length; i++) {
			GUILayout.BeginHorizontal();
				
				GUILayout.BeginVertical(GUILayout.Width(155));
					GUILayout.Label(labels[i], labelStyle);
				GUILayout.EndVertical();
				
				#region Value
				GUILayout.BeginVertical(GUILayout.Width(190));
					GUILayout.Label(values[i].ToString(), labelValueStyle);
				GUILayout.EndVertical();
				#endregion
					
			GUILayout.EndHorizontal();
		}
	}
}
