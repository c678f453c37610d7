/// <summary>
/// One played game. startedAt and endedAt are Windows file times.
/// </summary>
[System.Serializable]
public class TrainerSession
{
	public int id;
	public long startedAt;
	public long endedAt;
	public int numCorrect;
	public int numIncorrect;
	public int numProblems;
	public ThinkGearEvent[] thinkGearEvents = new ThinkGearEvent[0];
	public ProblemEvent[] problemEvents = new ProblemEvent[0];

	public TrainerSession ()
	{
	}

	public TrainerSession (int id, long startedAt)
	{
		this.id = id;
		this.startedAt = startedAt;
	}
}
