/// <summary>
/// Serializable reconnect states: idle, waiting before trying again, or scanning for a device.
/// </summary>
[System.Serializable]
public enum ReconnectStates
{
	Idle = 0,
	Waiting = 1,
	Scanning = 2
}
