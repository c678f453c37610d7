/// <summary>
/// Serializable states for a math problem: unsolved, solved correctly or incorrectly, or awaiting
/// one.
/// </summary>
[System.Serializable]
public enum MathStates
{
	Unsolved = 0,
	SolvedCorrect = 1,
	SolvedIncorrect = 2,
	WaitingForProblem = 3
}
