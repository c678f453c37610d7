using UnityEngine;

/// <summary>
/// The headset's latest values, written by ConnectionController from its packets, or made up each
/// second in demo mode.
/// </summary>
[System.Serializable]
public class DataController : MonoBehaviour
{
	[System.Serializable]
	public class HeadsetData
	{
		public float attention;
		public float poorSignalValue;
	}

	public HeadsetData headsetData = new HeadsetData();
	public bool IsHeadsetInitialized;
	public bool IsDemo;

	/// <summary>
	/// Poor signal 200 means the sensors are off the head.
	/// </summary>
	public bool IsOffHead { get { return headsetData.poorSignalValue >= 200; } }

	public virtual void OnHeadsetConnected (string portName)
	{
		IsHeadsetInitialized = true;
		IsDemo = portName == "DemoMode";
		if(IsDemo) {
			headsetData = new HeadsetData();
			headsetData.attention = 50;
			InvokeRepeating("UpdateDemoData", 0, 1);
		}
	}

	public virtual void OnHeadsetDisconnected (ConnectionController.DisconnectStatuses status)
	{
		IsHeadsetInitialized = false;
		IsDemo = false;
		headsetData = new HeadsetData();
		CancelInvoke("UpdateDemoData");
	}

	/// <summary>
	/// A random walk, so the demo's attention drifts as a real reading does.
	/// </summary>
	public virtual void UpdateDemoData ()
	{
		headsetData.attention = Mathf.Clamp(headsetData.attention + Random.Range(-15, 16), 0, 100);
	}
}
