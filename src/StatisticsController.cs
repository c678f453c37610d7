/// <summary>
/// Loads one stored training session from the TrainerDatabase on the "DataLogger" object into
/// public fields, and steps between sessions by an offset counted back from the end of sessionIDs.
/// LoadPrevious moves to older sessions, LoadNext to newer ones, and LoadFirst to the oldest.
/// LoadData copies counts, times, problem events and attention readings, then derives the average
/// attention and the score. Awake must run before any load, because it fetches the database and
/// loads the newest session when any exist.
/// </summary>
[System.Serializable]
public class StatisticsController : UnityEngine.MonoBehaviour
{
	public ProblemEvent[] problemEvents;
	public string debugProblems = "";
	public string debugAnswers = "";
	public string debugESense = "";
	public System.DateTime sessionStart;
	public System.DateTime sessionFinish;
	public float sessionLength;
	public int sessionID;
	public int score;
	public int correct;
	public int incorrect;
	public int numProblems;
	public int averageAttention;
	public float[] eSenseValues;
	private TrainerDatabase trainerDB;
	private TrainerSession session;
	private int dataIndexOffset = 0;
	private float[] problemTimes;
	private int[] operand1s;
	private int[] operand2s;
	private int[] operators;
	private int[] answers;
	private float[] answerTimes;
	private float[] eSenseTimes;
	/// <summary>
	/// Number of sessions back from the last entry of sessionIDs, where 0 is the last entry.
	/// </summary>
	private int offset = 0;
	private string debugText;
	public bool IsEmpty = false;
	public virtual void Awake()
	{
		trainerDB = UnityEngine.GameObject
			.Find("DataLogger")
			.GetComponent<TrainerDatabase>();
		// With no sessions stored, nothing is loaded and the public fields keep their defaults.
		IsEmpty = trainerDB.sessionIDs.Count == 0;
		if (!IsEmpty)
		{
			LoadData(trainerDB.MostRecentSessionID());
		}
	}

	public virtual void Start()
	{
	}

	public virtual bool IsMostRecentSession()
	{
		return sessionID == trainerDB.MostRecentSessionID();
	}

	public virtual bool IsComplete()
	{
		// An end time never recorded is stored as 0, which loads as file time 0.
		return sessionFinish != System.DateTime.FromFileTime(0);
	}

	public virtual void DeleteCurrentSession()
	{
		trainerDB.DeleteSession(sessionID);
		// Reloads whatever session now sits at the same offset in the shortened list, the new
		// oldest when the oldest was deleted, or none when the list is empty.
		IsEmpty = trainerDB.sessionIDs.Count == 0;
		if (IsEmpty)
			return;
		offset = System.Math.Min(offset, trainerDB.sessionIDs.Count - 1);
		LoadWithOffset(offset);
	}

	public virtual void LoadPrevious()
	{
		// The offset is clamped at the oldest index, so with 3 sessions an offset of 2 stays at 2.
		offset = UnityEngine.Mathf.Clamp(offset + 1, 0, trainerDB.sessionIDs.Count - 1);
		LoadWithOffset(offset);
	}

	public virtual void LoadNext()
	{
		// Only the lower bound applies here, so an offset of 0 stays 0 and reloads the newest
		// session.
		offset = (int)UnityEngine.Mathf.Clamp(offset - 1, 0, float.PositiveInfinity);
		LoadWithOffset(offset);
	}

	public virtual void LoadMostRecent()
	{
		offset = 0;
		LoadData(trainerDB.MostRecentSessionID());
	}

	public virtual void LoadWithOffset(int offset)
	{
		// With IDs [4, 7, 9], offset 1 gives index 3 - 1 - 1 = 1, which is ID 7.
		sessionID = trainerDB.sessionIDs[trainerDB.sessionIDs.Count - 1 - offset];
		LoadData(sessionID);
	}

	public virtual void LoadFirst()
	{
		offset = trainerDB.sessionIDs.Count - 1;
		LoadWithOffset(offset);
	}

	public virtual void LoadData(int id)
	{
		UnityEngine.Debug.Log("Loaded " + id);
		debugProblems = string.Empty;
		debugAnswers = string.Empty;
		debugESense = string.Empty;
		session = trainerDB.GetSession(id);
		sessionID = id;
		correct = session.numCorrect;
		incorrect = session.numIncorrect;
		numProblems = session.numProblems;
		sessionStart = System.DateTime.FromFileTime(session.startedAt);
		sessionFinish = System.DateTime.FromFileTime(session.endedAt);
		sessionLength = UnityEngine.Mathf.Round((float)sessionFinish.Subtract(sessionStart).TotalSeconds);
		problemEvents = session.problemEvents;
		eSenseValues = new float[session.thinkGearEvents.Length];
		float totalAttention = 0;
		for (int i = 0; i < session.thinkGearEvents.Length; i++)
		{
			eSenseValues[i] = session.thinkGearEvents[i].attention;
			totalAttention += eSenseValues[i];
		}
		// With no readings the average defaults to 100. Otherwise the mean is truncated to an int.
		averageAttention = (int)(session.thinkGearEvents.Length <= 0 ? 100 : totalAttention / session.thinkGearEvents.Length);
		// The score uses integer arithmetic. For example, 10 correct answers at attention 61 give
		// 100 * (100 - 30) / 50 = 140.
		score = (correct * correct * (100 - (averageAttention / 2))) / 50;
	}

	public virtual void Main()
	{
	}

}
