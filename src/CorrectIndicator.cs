/*
 * Draws a correct or incorrect texture at a fixed screen position, or nothing, depending on the
 * mode given to SetMode; a GUI depth of -10 puts it above other GUI.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class CorrectIndicator : MonoBehaviour {
	public Texture2D correct;
	public Texture2D incorrect;
	
	public Vector3 position;
	
	int mode;
	
	public static int CORRECT = 1;
	public static int INCORRECT = 2;
	/// <summary>
	/// Left at its default 0, which is also mode's default, so the indicator starts hidden.
	/// </summary>
	public static int HIDE;

	public virtual void  OnGUI (){
		GUI.depth = -10;
		
		if (mode == HIDE) {
			return;
		} else if (mode == CORRECT) {
			GUI.DrawTexture(new Rect(position.x, position.y, correct.width, correct.height), correct);
		} else if (mode == INCORRECT) {
			GUI.DrawTexture(new Rect(position.x, position.y, incorrect.width, incorrect.height), incorrect);
		}
	}

	public virtual void  SetMode ( int mode  ){
		this.mode = mode;
	}

}
