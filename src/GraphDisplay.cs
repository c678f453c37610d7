/*
 * Plots data values as a world-space line and draws a timeline of problem events with a draggable
 * cursor over the same screen rectangle. Update rebuilds the line points each frame and caches a
 * rectangle per event. OnGUI draws event markers from those rectangles and sends
 * StatisticsGUI.UpdateEventIndex the index of any event the dragged cursor reaches. The resting
 * cursor sits at the event at currentEventIndex.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class GraphDisplay : MonoBehaviour {
	public Rect position;
	public float[] dataValues;
	public Material lineMaterial;
	public Texture2D background;
	public Texture2D cursor;
	public Texture2D dragCursor;
	public Texture2D eventIndicator;
	
	public ProblemEvent[] problemEvents;
	public int currentEventIndex;
	
	public float maxValue = 100;
	public float minValue;
	
	StatisticsGUI stats;
	
	float testTime = 30.0f;
	GameObject lineObject;
	LineRenderer line;
	
	public Color correctIndicatorColor;
	public Color problemIndicatorColor;
	public Color incorrectIndicatorColor;
	public Color hoverIndicatorColor;
	public Color dragIndicatorColor;
	
	Color colorIntensityReduction = new Color(1,1,1,0.2f);
	
	public bool drawGraph;
	
	Rect[] problemLineAreas;
	Rect[] problemHoverAreas;
	
	bool isDragging;
	
	public virtual void  Start (){
		lineObject = new GameObject("Raw Line");
		line = lineObject.AddComponent(typeof(LineRenderer)) as LineRenderer;
		line.material = lineMaterial;
		line.SetWidth(0.07f, 0.07f);
		line.SetColors(Color.white, Color.white);
		
		stats = GetComponent(typeof(StatisticsGUI)) as StatisticsGUI;
	}
	
	public virtual void  Update (){
		// Points are spread evenly across the rect width, e.g. 11 values over 500 px are 50 px
		// apart.
		float spacing = position.width/(dataValues.Length-1);
		
		testTime = stats.controller.sessionLength;
		
		line.SetVertexCount(dataValues.Length);
		for (int i = 0; i < dataValues.Length; ++i) {
			// GUI rects measure y from the top and screen points from the bottom, so y is flipped;
			// each value raises its point above the rect's bottom edge in proportion to maxValue,
			// at a depth of 5 in front of the camera.
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(position.x + spacing*i, Screen.height-position.y-position.height + dataValues[i]/maxValue*position.height, 5));
			line.SetPosition(i, pos);
		}
		
		if (problemEvents.Length > 0) {
				if ((problemLineAreas == null) || problemEvents.Length != problemLineAreas.Length) {
					problemLineAreas = new Rect[problemEvents.Length];
					problemHoverAreas = new Rect[problemEvents.Length];
					for (int i = 0; i < problemEvents.Length; ++i) {
						ProblemEvent evt = problemEvents[i];
						problemLineAreas[i] = new Rect(position.x+(evt.eventTime/testTime)*position.width, position.y, 1, position.height);
						problemHoverAreas[i] = new Rect(position.x+(evt.eventTime/testTime)*position.width-2, position.y+position.height-2, 4, 10);
					}
				}
			}
	}
	
	public virtual void  OnGUI (){
		if (drawGraph) {
			Rect displayRect = new Rect(position.x+((problemEvents[currentEventIndex].eventTime/testTime)*position.width)-cursor.width/2+1, position.y+position.height, cursor.width, cursor.height);
			
			if (Event.current.type == EventType.MouseDown) {
				// A drag starts only from a press on the current-event cursor below the graph or
				// inside the graph itself.
				isDragging = (displayRect.Contains(Event.current.mousePosition) || position.Contains(Event.current.mousePosition));
			} else if (isDragging && Event.current.type == EventType.MouseUp) {
				isDragging = false;
			}
		
			if (position.Contains(Event.current.mousePosition)) {
				Vector2 pos = Event.current.mousePosition;
				Rect indicatorRect = new Rect(pos.x, position.y, 1, position.height);
				GUI.color = (isDragging ? dragIndicatorColor : hoverIndicatorColor);
				GUI.DrawTexture(indicatorRect, eventIndicator);
			}
			
			GUI.color = Color.white;
			if (isDragging) {
				Vector2 pos = Event.current.mousePosition;
				Rect dragRect = new Rect(pos.x-cursor.width/2, position.y+position.height, cursor.width, cursor.height);
				GUI.DrawTexture(dragRect, dragCursor);
				
				for (int i = 0; i < problemHoverAreas.Length; ++i) {
					// The test point is the dragged cursor's centre at the graph's bottom edge, so
					// it hits an event's hover box when within 2 px of its line.
					if (problemHoverAreas[i].Contains(new Vector2(dragRect.x + cursor.width/2,dragRect.y))) {
						stats.UpdateEventIndex(i);
					}
				}
			}
			
			GUI.DrawTexture(displayRect, cursor);
			GUI.Label(new Rect(displayRect.x-10, displayRect.y+14, 46, 30), problemEvents[currentEventIndex].eventTime.ToString("0.00")+"s");
			
			for (int i = 0; i < problemEvents.Length; ++i) {
				ProblemEvent evt = problemEvents[i];
				if (evt.answer == 0) {
					GUI.color = problemIndicatorColor;
				} else {
					if (evt.isCorrect) GUI.color = correctIndicatorColor;
					else GUI.color = incorrectIndicatorColor;
				}
				// Multiplying by (1,1,1,0.2) keeps the hue and cuts alpha to a fifth.
				GUI.color = GUI.color*colorIntensityReduction;

				GUI.DrawTexture(problemLineAreas[i], eventIndicator);
			}
		
			if (background != null) {
				GUI.color = new Color(1,1,1,0.05f);
				GUI.DrawTexture(position, background);
			}
		}
	}
}
