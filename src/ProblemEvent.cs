/// <summary>
/// A problem shown (answer 0) or an answer given, at eventTime seconds into the game.
/// </summary>
[System.Serializable]
public class ProblemEvent
{
	public enum Operands {Add, Subtract, Multiply, Divide};

	public int operand_1;
	public int operand_2;
	public Operands op;
	public int answer;
	public bool isCorrect;
	public float eventTime;

	public ProblemEvent ()
	{
	}

	/// <summary>
	/// Records a shown problem with answer 0, so isCorrect is true only when the problem's result
	/// is itself 0, as with 3 - 3.
	/// </summary>
	public ProblemEvent (int operand_1, int operand_2, Operands op, float eventTime) : this(operand_1, operand_2, op, 0, eventTime)
	{
	}

	public ProblemEvent (int operand_1, int operand_2, Operands op, int answer, float eventTime)
	{
		this.operand_1 = operand_1;
		this.operand_2 = operand_2;
		this.op = op;
		this.answer = answer;
		this.eventTime = eventTime;
		switch(op)
		{
			case Operands.Add: isCorrect = answer == operand_1 + operand_2; break;
			case Operands.Subtract: isCorrect = answer == operand_1 - operand_2; break;
			case Operands.Multiply: isCorrect = answer == operand_1 * operand_2; break;
			// Division is checked by multiplying back, and a zero divisor never passes. For 12 /
			// 4, the answer 3 passes because 3 * 4 == 12. For 7 / 2, no int answer passes.
			case Operands.Divide: isCorrect = operand_2 != 0 && answer * operand_2 == operand_1; break;
		}
	}
}
