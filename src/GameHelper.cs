using UnityEngine;

public static class GameHelper
{
	/// <summary>
	/// Sends the message to every live GameObject.
	/// </summary>
	public static void SendMessageToAll (string message, object value, SendMessageOptions options)
	{
		foreach(GameObject target in Object.FindObjectsOfType(typeof(GameObject)))
			target.SendMessage(message, value, options);
	}
}
