/*
 * Draws the menu backdrop: a full-screen background scaled and cropped to fill, and a banner
 * centered horizontally one fifth of the way down the screen.
 */
using UnityEngine;

[System.Serializable]
public class MenuController : MonoBehaviour 
{
	public Texture2D background;
	public Texture2D banner;
	private Vector2 buttonSize = new Vector2(150, 30);
	private Rect backgroundRect;
	
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{
		// The screen size is read once here, so the background rect does not follow later
		// resolution changes.
		if(background)
			backgroundRect = new Rect(0,0,Screen.width,Screen.height);
	}
	
	public virtual void OnGUI ()
	{
		GUI.depth = 5;
		
		if(background)
			GUI.DrawTexture(backgroundRect,background,ScaleMode.ScaleAndCrop);
		
		if (banner) {
			GUILayout.Space (Screen.height / 5);
			GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
				GUILayout.FlexibleSpace();
				GUILayout.Label (banner);
				GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
	}
}
