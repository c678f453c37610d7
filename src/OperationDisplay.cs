/*
 * Draws one arithmetic problem with Unity's immediate-mode GUI: two operands stacked and
 * right-aligned, an operator texture beside the second, and the answer over a faint background
 * with an optional blinking cursor. Values arrive through SetValues, either live from the game or
 * from a recorded ProblemEvent, and nothing is drawn while disableDisplay is set.
 */
using UnityEngine;

[System.Serializable]
public class OperationDisplay : MonoBehaviour 
{
	public Font numericFont;
	public Texture2D[] operators;
	public Texture2D answerBackground;
	public int operand1, operand2;
	public ProblemEvent.Operands	 @operator;
	public string answer = string.Empty;
	public Vector3 position = Vector3.zero;
	public bool disableDisplay = true; // Leave it disabled for Stats GUI use.
	public bool enableCursor;
	
	private GUIStyle numberStyle;
	private Rect operand1Rect, operand2Rect, operatorRect, operatorRect2;
	private Rect answerRect;
	private Rect answerBackgroundRect, cursorRect;
	private bool cursorBlink = false;
	
	public virtual void Awake ()
	{
		numberStyle = new GUIStyle();
		numberStyle.font = numericFont;
		numberStyle.normal.textColor = Color.white;
		numberStyle.margin.bottom = 8;
		numberStyle.wordWrap = true;
		numberStyle.alignment = TextAnchor.UpperRight;
		
		// Every rect is a fixed offset from position as it stands at Awake; changing position
		// later does not move them.
		operand1Rect = new Rect(position.x + 50, position.y, 250, 150);
		operand2Rect = new Rect(position.x + 50, position.y + 140, 250, 150);
		operatorRect = new Rect (position.x, position.y + 150, 128, 128);
		operatorRect2 = new Rect (position.x - 100, position.y + 150, 128, 128);
		answerRect = new Rect(position.x + 2, position.y + 300, 300, 150);
		answerBackgroundRect = new Rect(position.x + 15, position.y + 290, 300, 150);
		cursorRect = new Rect(position.x + 305, position.y + 300, 3, 130);
	}
	
	public virtual void Start ()
	{
		// Toggles the cursor every half second, starting after one second.
		if(enableCursor) InvokeRepeating("CursorBlink", 1.0f, 0.5f);
	}
	
	public virtual void CursorBlink ()
	{
		cursorBlink = !cursorBlink;
	}
	
	public virtual void SetValues ( int op1, int op2, ProblemEvent.Operands op, string answer )
	{
		this.operand1 = op1;
		this.operand2 = op2;
		this.@operator = op;
		this.answer = answer;
	}
	
	public virtual void SetValues ( ProblemEvent operation )
	{
		this.operand1 = operation.operand_1;
		this.operand2 = operation.operand_2;
		this.@operator = operation.op;
		this.answer = operation.answer.ToString();
	}
	
	public virtual void OnGUI ()
	{
		if(!disableDisplay) {
			GUI.color = new Color(1,1,1,0.05f);
			GUI.DrawTexture(answerBackgroundRect, answerBackground);
			GUI.color = new Color(1,1,1,0.8f);
			if(cursorBlink) GUI.DrawTexture(cursorRect, answerBackground);
			GUI.color = Color.white;
			// If either operand is zero, both operands and the operator are hidden.
			if(operand1 != 0 && operand2 != 0) {
				GUI.Label(operand1Rect,operand1.ToString(),numberStyle);
				GUI.Label(operand2Rect,operand2.ToString(),numberStyle);
				// A three-digit second operand is wider, so the operator moves 100 pixels further
				// left; operators is indexed by the operator's integer value.
				if(operand2 > 99)
					GUI.DrawTexture(operatorRect2,operators[(int)@operator]);
				else
					GUI.DrawTexture(operatorRect,operators[(int)@operator]);
			}
			// An answer of "0" or empty text is not drawn.
			if( answer != "0" && answer.Length > 0 ) {
				GUI.Label(answerRect,answer,numberStyle);
			}
		}
	}
}
