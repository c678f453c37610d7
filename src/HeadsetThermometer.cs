/*
 * Shows the headset's attention value as a horizontal bar beside a label. UpdateMeter samples the
 * DataController once a second through Start's InvokeRepeating, and Update eases the drawn width
 * toward that target with SmoothDamp.
 */
using UnityEngine;
using UnityScript.Lang;
using System;

[Serializable]
public class HeadsetThermometer : MonoBehaviour {
	
	public Texture2D background;
	public Rect position;
	
	DataController thinkGear;
	
	float meterValue;
	float meterWidth;
	float lerpedMeterWidth;
	float meterVelocity;
	
	Rect backgroundRect;
	Rect labelRect;
	
	GUIStyle labelStyle;
	
	public virtual void  Awake (){
		// The first 75 px of position hold the label and the rest is the meter track.
		labelRect = new Rect(position.x, position.y, 75, position.height);
		backgroundRect = new Rect(position.x+75, position.y, position.width-75, position.height);
	}
	
	public virtual void  Start (){
		labelStyle = Localizer.Skins["GameGUI"].GetStyle("ScoreHeader");
		thinkGear = GameObject.Find( "ThinkGear" ).GetComponent( typeof( DataController ) ) as DataController;
		InvokeRepeating("UpdateMeter", 0, 1);
	}
	
	public virtual void  Update (){
		lerpedMeterWidth = Mathf.SmoothDamp(lerpedMeterWidth, meterWidth, ref meterVelocity, 1);
	}
	
	public virtual void  UpdateMeter (){
		meterValue = thinkGear.headsetData.attention;
		// Attention is scaled out of 100, so 50 on a 200 px track gives a 100 px bar.
		meterWidth = meterValue/100.0f*backgroundRect.width;
	}
	
	public virtual void  OnGUI (){
		GUI.color = Color.white;
		GUI.Label(labelRect, Localizer.Content["game"]["attention"], labelStyle);
		GUI.color = new Color(1,1,1,0.1f);
		GUI.DrawTexture(backgroundRect, background);
		GUI.color = Color.white;
		GUI.DrawTexture(new Rect(backgroundRect.x, backgroundRect.y, lerpedMeterWidth, backgroundRect.height), background);
	}
	
	public virtual void  OnApplicationQuit (){
		CancelInvoke("UpdateMeter");
	}

}
