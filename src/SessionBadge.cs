/*
 * Draws the current statistics session number on a badge texture, with a localized session caption
 * beneath it, whenever the StatisticsController on the same object holds data.
 */
using UnityEngine;

[System.Serializable]
public class SessionBadge : MonoBehaviour 
{
	public Texture2D badgeBackground;
	public Vector3 position;
	public Font badgeFont;
	
	private StatisticsController controller;
	private Rect badgeRect, textRect;
	private Rect sessionRect, sessionDropRect;
	private GUIStyle textStyle;
	private GUIStyle sessionStyle;
	private GUISkin skin;
	
	public virtual void Awake ()
	{
		controller = (StatisticsController)gameObject.GetComponent(typeof(StatisticsController));
		badgeRect = new Rect(position.x, position.y, badgeBackground.width, badgeBackground.height);
		textRect = new Rect(position.x, position.y -12, badgeBackground.width, badgeBackground.height);
		sessionRect = new Rect(position.x, position.y + 25, badgeBackground.width, badgeBackground.height);
		sessionDropRect = new Rect(position.x, position.y + 26, badgeBackground.width, badgeBackground.height);
		
		textStyle = new GUIStyle();
		textStyle.font = badgeFont;
		textStyle.normal.textColor = Color.white;
		textStyle.alignment = TextAnchor.LowerCenter;
	}
	
	public virtual void Start ()
	{
		// Loads the skin first because the next line reads its Label style. Changing that style's
		// alignment changes the skin's own Label style, which the GUI.Label calls in OnGUI use.
		OnLanguageChanged();
		sessionStyle = skin.GetStyle("Label");
		sessionStyle.alignment = TextAnchor.UpperCenter;
	}
	
	public virtual void OnLanguageChanged ()
	{
		skin = Localizer.Skins["nsskin"];
	}
	
	public virtual void OnGUI ()
	{
		GUI.skin = skin;
		if(!controller.IsEmpty) {
			GUI.DrawTexture(badgeRect, badgeBackground);
			GUI.Label(textRect, controller.sessionID.ToString(), textStyle);
			GUI.color = Color.black;
			// The caption is drawn in black one pixel lower, then in white on top, as a drop
			// shadow.
			GUI.Label(sessionDropRect, Localizer.Content["game"]["session"]);
			GUI.color = Color.white;
			GUI.Label(sessionRect, Localizer.Content["game"]["session"]);
		}
	}
}
