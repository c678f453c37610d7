/*
 * Draws the math game's HUD and state panels from the GameRunner's state, which Update copies each
 * frame for OnGUI. A top row shows remaining time only in the Math game type. A centred box
 * appears in every state but Playing and Idle. It offers a start button that calls TriggerReset
 * and, at the end, a continue button that loads the Statistics scene after a one-second delay.
 */
using UnityEngine;
using UnityScript.Lang;
using Debug = UnityEngine.Debug;

[System.Serializable]
[RequireComponent (typeof (GameRunner))]
public class MathGameGUI : MonoBehaviour {
	GameRunner gameRunner;

	GameRunner.GameStates currentState = GameRunner.GameStates.Instructions;
	
	GUIStyle headerStyle;
	GUIStyle descriptionStyle;
	GUIStyle buttonStyle;
	GUIStyle labelStyle;
	GUIStyle controlStyle;

	GUISkin skin;
	GUISkin menuSkin;
	
	public virtual void  Start (){
		skin = Localizer.Skins["GameGUI"];
		menuSkin = Localizer.Skins["nsskin"];
		
		gameRunner = GetComponent(typeof(GameRunner)) as GameRunner;
		
		headerStyle = skin.GetStyle("ScoreHeader");
		descriptionStyle = skin.GetStyle("ScoreValue");
		buttonStyle = menuSkin.GetStyle("Button");
		labelStyle = menuSkin.GetStyle("Label");

		buttonStyle.font = menuSkin.font;
		labelStyle.font = menuSkin.font;
	}

	public virtual void  Update (){
		currentState = gameRunner.GetCurrentState();
	}
	
	public virtual void OnGUI () {
		GUI.skin = skin;
		GUI.color = Color.white;
		// A full-height vertical with flexible space above and below the middle row keeps the
		// panel vertically centred below the top row.
		GUILayout.BeginVertical(GUILayout.Height(Screen.height));
		GUILayout.Space(45);
		GUILayout.BeginHorizontal( );
		GUILayout.Space(25);
		
		if (UserStatus.gameType == UserStatus.GameTypes.Math){
			GUILayout.Label(Localizer.Content["game"]["time"], headerStyle );
			GUILayout.Space(20);
			GUILayout.Label(gameRunner.GetGameRemainingTime().ToString("0.#"), descriptionStyle );		
		}

		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal(GUILayout.Width(Screen.width));
		GUILayout.FlexibleSpace();

		if (currentState != GameRunner.GameStates.Playing && currentState != GameRunner.GameStates.Idle){
			GUILayout.BeginVertical("Box", GUILayout.Width(200));
			switch (currentState) {
			case GameRunner.GameStates.Idle:
				break;
			
			case GameRunner.GameStates.NoHeadset:
				GUILayout.Label(Localizer.Content["game"]["noheadset"], labelStyle);
				break;
				
			case GameRunner.GameStates.Countdown:
				// Counts down from 3 rounding up, so a countdown time of 0.4 shows 3 and 2.1 shows
				// 1.
				GUILayout.Label(Localizer.Content["game"]["startingin"] + " " + Mathf.CeilToInt(3.0f - gameRunner.GetCountdownTime()), labelStyle);
				break;
			
			case GameRunner.GameStates.End:		
				GUILayout.Label(Localizer.Content["game"]["finished"], labelStyle);
	
				GUILayout.Space(30);
				if (GUILayout.Button(Localizer.Content["game"]["continue"], buttonStyle)) {
					// Invoke loads the Statistics scene one second after the click.
					Invoke("LoadStatistics", 1.0f);
				}
				break;
			
			case  GameRunner.GameStates.Instructions:
				GUILayout.Label(Localizer.Content["game"]["startgame"], labelStyle);
				
				GUILayout.Space(30);
				if (GUILayout.Button(Localizer.Content["game"]["start"], buttonStyle)) {
					gameRunner.TriggerReset();
			    }
				break;
				
			default:
				break;
			}
			GUILayout.EndVertical();
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	public virtual void  LoadStatistics (){
		Application.LoadLevel("Statistics");
	}
}
