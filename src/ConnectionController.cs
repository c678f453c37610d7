using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO.Ports;

/// <summary>
/// Finds the headset on a serial port and reads its ThinkGear packets into DataController. Works
/// by messages: OnRequestPortScan, OnRequestPortQueryCancel, OnRequestPortScanTerminate,
/// OnRequestHeadsetDisconnect and OnTransmitByte in; OnPortScanStarted, OnPortQueryStarted,
/// OnHeadsetConnected, OnPortScanFailed and OnHeadsetDisconnected out.
/// </summary>
[Serializable]
public class ConnectionController : MonoBehaviour
{
	public enum DisconnectStatuses {User, Error};

	/// <summary>
	/// Seconds a queried port has to send a valid packet, and a connected one between packets.
	/// </summary>
	public float queryTimeout = 3;
	public float dataTimeout = 5;

	private DataController thinkGearData;
	private SerialPort port;
	private string[] portNames = new string[0];
	private int portIndex;
	private bool connected;
	private float lastPacketTime;
	private List<byte> buffer = new List<byte>();

	public virtual void Awake ()
	{
		thinkGearData = GetComponent<DataController>();
	}

	/// <summary>
	/// "" scans every port, "DemoMode" connects the demo at once, any other name tries that port.
	/// </summary>
	public virtual void OnRequestPortScan (string portName)
	{
		ClosePort();
		connected = false;
		if(portName == "DemoMode") {
			GameHelper.SendMessageToAll("OnHeadsetConnected", portName, SendMessageOptions.DontRequireReceiver);
			return;
		}
		portNames = portName == string.Empty ? SerialPort.GetPortNames() : new string[] { portName };
		portIndex = -1;
		GameHelper.SendMessageToAll("OnPortScanStarted", null, SendMessageOptions.DontRequireReceiver);
		QueryNextPort();
	}

	public virtual void OnRequestPortQueryCancel ()
	{
		if(port != null && !connected)
			QueryNextPort();
	}

	public virtual void OnRequestPortScanTerminate ()
	{
		if(!connected)
			ClosePort();
	}

	public virtual void OnRequestHeadsetDisconnect (DisconnectStatuses status)
	{
		ClosePort();
		connected = false;
		GameHelper.SendMessageToAll("OnHeadsetDisconnected", status, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void OnTransmitByte (byte value)
	{
		if(port != null)
			port.Write(new byte[] { value }, 0, 1);
	}

	/// <summary>
	/// Reading polls here. A read error or silence past the timeout ends a connection with Error,
	/// and moves a scan on to the next port.
	/// </summary>
	public virtual void Update ()
	{
		if(port == null)
			return;
		try {
			byte[] bytes = new byte[port.BytesToRead];
			buffer.AddRange(new ArraySegment<byte>(bytes, 0, port.Read(bytes, 0, bytes.Length)));
			if(ParsePackets()) {
				lastPacketTime = Time.time;
				if(!connected) {
					connected = true;
					GameHelper.SendMessageToAll("OnHeadsetConnected", port.PortName, SendMessageOptions.DontRequireReceiver);
				}
			}
		} catch(Exception e) {
			Debug.Log(port.PortName + ": " + e.Message);
			lastPacketTime = float.NegativeInfinity;
		}
		if(Time.time - lastPacketTime > (connected ? dataTimeout : queryTimeout)) {
			if(connected)
				OnRequestHeadsetDisconnect(DisconnectStatuses.Error);
			else
				QueryNextPort();
		}
	}

	private void QueryNextPort ()
	{
		ClosePort();
		while(++portIndex < portNames.Length) {
			GameHelper.SendMessageToAll("OnPortQueryStarted", portNames[portIndex], SendMessageOptions.DontRequireReceiver);
			try {
				port = new SerialPort(portNames[portIndex], 57600);
				port.Open();
				lastPacketTime = Time.time;
				return;
			} catch(Exception e) {
				Debug.Log(portNames[portIndex] + ": " + e.Message);
				port = null;
			}
		}
		GameHelper.SendMessageToAll("OnPortScanFailed", null, SendMessageOptions.DontRequireReceiver);
	}

	private void ClosePort ()
	{
		if(port != null)
			port.Dispose();
		port = null;
		buffer.Clear();
	}

	/// <summary>
	/// Takes the whole packets off the buffer: 0xAA 0xAA, a length (0-169), the payload, and the
	/// inverted low byte of the payload's sum. Returns whether one of them was valid.
	/// </summary>
	private bool ParsePackets ()
	{
		bool valid = false;
		int start = 0;
		while(true) {
			while(start + 1 < buffer.Count && (buffer[start] != 0xAA || buffer[start + 1] != 0xAA))
				start++;
			if(start + 2 >= buffer.Count)
				break;
			int length = buffer[start + 2];
			if(length > 169) {
				// A third 0xAA still belongs to the sync.
				start += (length == 0xAA) ? 1 : 3;
				continue;
			}
			if(start + 3 + length >= buffer.Count)
				break;
			int sum = 0;
			for(int i = 0; i < length; i++)
				sum += buffer[start + 3 + i];
			if((~sum & 0xFF) != buffer[start + 3 + length]) {
				start += 2;
				continue;
			}
			ParsePayload(start + 3, start + 3 + length);
			valid = true;
			start += 4 + length;
		}
		buffer.RemoveRange(0, start);
		return valid;
	}

	/// <summary>
	/// Rows: any 0x55 bytes, a code, then one value byte for codes below 0x80, else a length byte
	/// and that many bytes. 0x02 is poor signal, 0x04 attention.
	/// </summary>
	private void ParsePayload (int i, int end)
	{
		while(i < end) {
			while(i < end && buffer[i] == 0x55)
				i++;
			if(i + 1 >= end)
				break;
			if(buffer[i] == 0x02)
				thinkGearData.headsetData.poorSignalValue = buffer[i + 1];
			else if(buffer[i] == 0x04)
				thinkGearData.headsetData.attention = buffer[i + 1];
			i += (buffer[i] < 0x80) ? 2 : 2 + buffer[i + 1];
		}
	}
}
