/// <summary>
/// An attention reading, at eventTime seconds into the game.
/// </summary>
[System.Serializable]
public class ThinkGearEvent
{
	public int id;
	public float attention;
	public float eventTime;

	public ThinkGearEvent ()
	{
	}

	public ThinkGearEvent (int id, float attention, float eventTime)
	{
		this.id = id;
		this.attention = attention;
		this.eventTime = eventTime;
	}
}
