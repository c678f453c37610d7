using UnityEngine;

/// <summary>
/// Runs a game through its states: Instructions, then NoHeadset until a headset is connected, a 3
/// second Countdown, the Game, and End.
/// </summary>
[System.Serializable]
public class GameRunner : MonoBehaviour
{
	// MathGameGUI reads the running game as Playing, MathGameController as Game.
	public enum GameStates {Idle, Instructions, NoHeadset, Countdown, Tutorial, Game, End, Playing = Game};

	public GameStates currentState = GameStates.Instructions;
	/// <summary>
	/// Seconds, for the timed game type.
	/// </summary>
	public float gameLength = 60;

	private DataController thinkGear;
	private float countdownTime, gameTime;

	public virtual void Start ()
	{
		thinkGear = GameObject.Find("ThinkGear").GetComponent<DataController>();
	}

	public virtual void Update ()
	{
		switch(currentState)
		{
			case GameStates.NoHeadset:
				if(thinkGear.IsHeadsetInitialized)
					currentState = GameStates.Countdown;
			break;
			case GameStates.Countdown:
				countdownTime += Time.deltaTime;
				if(countdownTime >= 3)
					currentState = GameStates.Game;
			break;
			case GameStates.Game:
				gameTime += Time.deltaTime;
				// The question-count game is ended by MathGameController.
				if(UserStatus.gameType == UserStatus.GameTypes.Math && gameTime >= gameLength)
					currentState = GameStates.End;
			break;
		}
	}

	public virtual void TriggerReset ()
	{
		countdownTime = 0;
		gameTime = 0;
		currentState = thinkGear.IsHeadsetInitialized ? GameStates.Countdown : GameStates.NoHeadset;
	}

	public virtual GameStates GetCurrentState ()
	{
		return currentState;
	}

	public virtual float GetGameTime ()
	{
		return gameTime;
	}

	public virtual float GetGameRemainingTime ()
	{
		return Mathf.Clamp(gameLength - gameTime, 0, gameLength);
	}

	public virtual float GetCountdownTime ()
	{
		return countdownTime;
	}
}
