/*
 * Runs the arithmetic drill while the game is running. Each frame, Update reads headset attention,
 * collects digit keys into a typed answer, watches the GameRunner state for the frame on which a
 * game starts or ends, and steps a small solve state machine. Starting a game creates a
 * TrainerSession and two event lists, poses the first problem and logs attention every second;
 * ending it copies both lists into the session and writes it to the TrainerDatabase.
 * GenerateNewProblem, GenerateOperator and GenerateOperand build each problem from the UserStatus
 * settings, and OperationDisplay receives the operands and typed answer every frame.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(GameRunner))]
[RequireComponent(typeof(OperationDisplay))]
public class MathGameController : MonoBehaviour 
{
	public AudioClip wrongSound;
	public AudioClip correctSound;
	
	private GameRunner gameRunner;
	/// <summary>
	/// Holds the GameRunner state seen on the previous frame; comparing it with the current state
	/// is how Update finds the single frame on which a game starts or ends.
	/// </summary>
	private int gameState;
	private MathStates mathState;
	private DataController thinkGear;
	
	private float normalizedAttention;
	private float contactDistance;
	private GUIStyle numberStyle;
	private int operand1, operand2;
	private ProblemEvent.Operands op;
	/// <summary>
	/// Typed digits kept as text and compared by string with desiredAnswer, so a match means the
	/// same digit sequence.
	/// </summary>
	private string enteredAnswer = string.Empty;
	private string desiredAnswer = string.Empty;
	private TrainerDatabase trainerDB;
	private int sessionID = 0;
	private OperationDisplay operationDisplay;
	
	private TrainerSession session;
	private UnityScript.Lang.Array eSenseValues;
	private UnityScript.Lang.Array problemEvents;
	
	public virtual void Awake ()
	{
		mathState = MathStates.Unsolved;
		// The AudioSource that plays the correct and wrong sounds in Update.
		gameObject.AddComponent(typeof(AudioSource));
	}
	
	public virtual void Start ()
	{
		thinkGear = GameObject.Find("ThinkGear").GetComponent<DataController>();
		trainerDB = (TrainerDatabase)GameObject.Find("DataLogger").GetComponent(typeof(TrainerDatabase));
		gameRunner = (GameRunner)gameObject.GetComponent(typeof(GameRunner));
		operationDisplay = (OperationDisplay)gameObject.GetComponent(typeof(OperationDisplay));
	}
	
	public virtual void Update ()
	{
		// Maps attention from 30 to 100 onto 0 to 1; for example attention 65 gives 35 / 70 = 0.5,
		// which the next line squares to 0.25.
		normalizedAttention = Mathf.Clamp(thinkGear.headsetData.attention - 30, 0, 70) / 70f;
		normalizedAttention = normalizedAttention * normalizedAttention; // quadratic easing
		
		for(int i = 0; i <= 9; i++) {
			// Top-row and keypad digits both count, once the game runs.
			if(gameState == (int)GameRunner.GameStates.Game && (Input.GetKeyDown(i.ToString()) || Input.GetKeyDown("["+i+"]")))
				AddDigit(i);
		}
		if(Input.GetKeyDown("backspace"))
			RemoveDigit();
		
		GameRunner.GameStates state = gameRunner.GetCurrentState();
		if(state == GameRunner.GameStates.Tutorial)
		{
			operationDisplay.disableDisplay = true;
		}
		else if(state == GameRunner.GameStates.Game)
		{
			// True only on the first Game frame, because gameState still holds last frame's state;
			// the session must exist before GenerateNewProblem, which counts and logs into it.
			if(gameState != (int)GameRunner.GameStates.Game)
			{
				session = new TrainerSession(trainerDB.MostRecentSessionID() + 1, System.DateTime.Now.ToFileTime());
				eSenseValues = new UnityScript.Lang.Array();
				problemEvents = new UnityScript.Lang.Array();
				operationDisplay.disableDisplay = false;

				GenerateNewProblem();
				// Samples attention once per second, starting after one second, until the End
				// transition cancels it.
				InvokeRepeating("LogHeadsetValue", 1.0f, 1.0f);
			}
		}
		else if(state == GameRunner.GameStates.End)
		{
			if(gameState != (int)GameRunner.GameStates.End)
			{
				CancelInvoke("LogHeadsetValue");
				session.endedAt = System.DateTime.Now.ToFileTime();
				// Both lists are copied into built-in arrays on the session before it is written.
				session.thinkGearEvents = (ThinkGearEvent[])eSenseValues.ToBuiltin(typeof(ThinkGearEvent));
				session.problemEvents = (ProblemEvent[])problemEvents.ToBuiltin(typeof(ProblemEvent));
				Debug.Log ("training session3");
				trainerDB.WriteSession(session);
			}
			operationDisplay.disableDisplay = true;
		}
		else
			operationDisplay.disableDisplay = true;
		
		#region Math state
		switch(mathState)
		{
			case MathStates.Unsolved:
				// A match counts only while the game runs. A wrong answer is caught as soon as the
				// typed text is longer than the answer, or equally long but different: for an
				// answer of 12, typing 1 waits and typing 13 is wrong.
				if(enteredAnswer == desiredAnswer && gameState == (int)GameRunner.GameStates.Game)
					mathState = MathStates.SolvedCorrect;
				else if(enteredAnswer.Length > desiredAnswer.Length || (enteredAnswer.Length == desiredAnswer.Length && enteredAnswer != desiredAnswer))
					mathState = MathStates.SolvedIncorrect;
			break;
			case MathStates.SolvedCorrect:
				if(UserStatus.isSoundEnabled) {
					audio.clip = correctSound;
					audio.Play();
				}
				session.numCorrect++;
				// The solved problem is logged again, this time with the typed answer and the game
				// time.
				problemEvents.Add(new ProblemEvent(operand1,operand2,op, System.Convert.ToInt32(enteredAnswer),gameRunner.GetGameTime()));
				// WaitingForProblem holds the machine during the 0.1 second delay, so later frames
				// do not count or log the same answer again.
				Invoke("SwitchToUnsolved", 0.1f);
				mathState = MathStates.WaitingForProblem;
			break;
			case MathStates.SolvedIncorrect:
				if(UserStatus.isSoundEnabled) {
					audio.clip = wrongSound;
					audio.Play();
				}
				session.numIncorrect++;
				problemEvents.Add(new ProblemEvent(operand1,operand2,op, System.Convert.ToInt32(enteredAnswer), gameRunner.GetGameTime()));
				// Clearing the text leaves the same problem on screen for another try.
				enteredAnswer = string.Empty;
				mathState = MathStates.Unsolved;
			break;
			case MathStates.WaitingForProblem:
				// No need for more checks, we're waiting for the next problem
			break;
		}
		#endregion
		
		// Recorded after the math switch so the transition checks above still see last frame's
		// state.
		gameState = (int)gameRunner.GetCurrentState();
		
		operationDisplay.SetValues(operand1, operand2, op, enteredAnswer);
		
		// numProblems includes the problem on screen. With problems = 10, the game ends when the
		// 11th is generated, after the 10th correct answer.
		// session is null until the first game starts.
		if(UserStatus.gameType == UserStatus.GameTypes.Questions && session != null && session.numProblems > UserStatus.problems)
		{
			// End here.
			GameHelper.SendMessageToAll("OnAchievementStopRequested", null, SendMessageOptions.DontRequireReceiver);
			gameRunner.currentState = GameRunner.GameStates.End;
		}
	}
	
	public virtual void OnApplicationQuit ()
	{
		CancelInvoke("LogHeadsetValue");
		CancelInvoke("SwitchToUnsolved");
	}
	
	/// <summary>
	/// Called by Invoke after a correct answer; it clears the text, poses the next problem and
	/// reopens answer checking.
	/// </summary>
	public virtual void SwitchToUnsolved ()
	{
		enteredAnswer = string.Empty;
		GenerateNewProblem();
		mathState = MathStates.Unsolved;
	}
	
	public virtual void LogHeadsetValue ()
	{
		eSenseValues.Add(new ThinkGearEvent(0, thinkGear.headsetData.attention, gameRunner.GetGameTime()));
	}
	
	public virtual void GenerateNewProblem ()
	{
		op = GenerateOperator();
		operand1 = GenerateOperand();
		operand2 = GenerateOperand();
		switch(op)
		{
			case ProblemEvent.Operands.Subtract:
				// Equal operands are redrawn so the difference is never zero, and the swap keeps
				// it positive: 3 and 8 become 8 - 3 = 5.
				while(operand1 == operand2) {
					operand1 = GenerateOperand();
					operand2 = GenerateOperand();
				}
				if(operand2 > operand1) {
					int temp = operand1;
					operand1 = operand2;
					operand2 = temp;
				}
				desiredAnswer = (operand1 - operand2).ToString();
			break;
			case ProblemEvent.Operands.Add:
				desiredAnswer = (operand1 + operand2).ToString();
			break;
			case ProblemEvent.Operands.Multiply:
				desiredAnswer = (operand1 * operand2).ToString();
			break;
			case ProblemEvent.Operands.Divide:
				// Division is built backwards from a quotient of 1 to 10: with operand2 = 4 and
				// quotient 7, operand1 becomes 28, so the division comes out even.
				int answer = Random.Range(1,11);
				desiredAnswer = answer.ToString();
				operand1 = operand2 * answer;
			break;
		}
		
		// Each posed problem is counted and logged without an answer; the Questions end check in
		// Update compares against this count.
		session.numProblems++;
  		problemEvents.Add(new ProblemEvent(operand1, operand2, op, gameRunner.GetGameTime()));
	}
	
	public virtual ProblemEvent.Operands GenerateOperator ()
	{
		ProblemEvent.Operands op;
		// Draws 0 to 3 and retries until the drawn operator is enabled in UserStatus; a value
		// matching none of the four falls back to Subtract.
		while(true) {
			op = (ProblemEvent.Operands)Random.Range(0,4);
			
			if(op == ProblemEvent.Operands.Add) {
				if(UserStatus.enableAdd)
					return op;
				else
					continue;
			} else if(op == ProblemEvent.Operands.Subtract) {
				if(UserStatus.enableSubtract)
					return op;
				else
					continue;
			} else if(op == ProblemEvent.Operands.Multiply){
				if(UserStatus.enableMultiply)
					return op;
				else
					continue;
			} else if(op == ProblemEvent.Operands.Divide){
				if(UserStatus.enableDivide)
					return op;
				else
					continue;
			} else
				return ProblemEvent.Operands.Subtract;
		}
	}
	
	public virtual int GenerateOperand ()
	{
		// Reads the op field, so GenerateNewProblem must set op before drawing operands. The
		// integer Random.Range excludes its upper bound, hence the +1: a range of 1 to 10 yields 1
		// through 10. Multiply and Divide use their own upper limit.
		if(op == ProblemEvent.Operands.Multiply || op == ProblemEvent.Operands.Divide)
			return Random.Range(UserStatus.lowerOperandRange,UserStatus.multiplicationUpperOperandRange+1);
		return Random.Range(UserStatus.lowerOperandRange,UserStatus.upperOperandRange+1);
	}
	
	public virtual void RemoveDigit ()
	{
		if(string.IsNullOrEmpty(enteredAnswer))
			return;
		// Drops the last digit by integer division: 123 becomes 12, and 5 becomes 0, which is
		// stored as empty text.
		int answerNumber = System.Convert.ToInt32(enteredAnswer);
		answerNumber = answerNumber / 10;
		enteredAnswer = (answerNumber != 0) ? answerNumber.ToString() : string.Empty;
	}
	
	public virtual void AddDigit (int i)
	{
		string stringNum = enteredAnswer;
		stringNum = stringNum.Insert(stringNum.Length, i.ToString());
		
		// Limit to four-digit response.
		enteredAnswer = (stringNum.Length <= 4) ? stringNum : stringNum.Remove(0,1);
	}
}
