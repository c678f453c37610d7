/// <summary>
/// Serializable connection states: disconnected, scanning, connected, or reconnecting after losing
/// a connection.
/// </summary>
[System.Serializable]
public enum States
{
	Disconnected = 0,
	Scanning = 1,
	Connected = 2,
	Reconnecting = 3
}
