/*
 * Runs the connection panel against real serial ports. Each test gets its own link path under the
 * temp folder. Socat starts a socat process that waits for that link, Headset puts the stub device
 * behind it, and OpenAdvanced opens the panel in advanced mode with the path typed in. Every
 * process started is kept so that Dispose can kill the ones still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>
/// Serial ports are ptys made by socat, with stubs/headset or the test itself as the device.
/// </summary>
public class HeadsetTests : Play
{
	string port = Path.Combine(Path.GetTempPath(), "headset-" + Guid.NewGuid().ToString("N"));
	List<Process> processes = new List<Process>();

	Process Socat(string device)
	{
		// Removing an old link lets the wait below see only the new one.
		File.Delete(port);
		Process socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + port + " " + device) { RedirectStandardError = true });
		processes.Add(socat);
		// Waits up to 50 x 100 ms, and returns even if the link never appears.
		for (int i = 0; i < 50 && !File.Exists(port); i++) Thread.Sleep(100);
		return socat;
	}

	Process Headset()
	{
		string stub = Path.Combine(AppContext.BaseDirectory, "stubs", "headset");
		while (!File.Exists(stub)) stub = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(stub))), "stubs", "headset");
		return Socat("EXEC:\"" + stub + " 60 40 70\"");
	}

	void OpenAdvanced()
	{
		UserStatus.isAdvancedModeEnabled = true;
		Open("MainMenu");
		WaitFor("[Connect]");
		// Real time is turned on only after the menu is drawn, so the scan before it still steps
		// at once.
		realTime = true;
		Find<SignalQualityMeter>("Connection Panel").reconnectInterval = 1;
		Step("type " + port);
	}

	[Fact]
	public void ConnectsToTheHeadsetSendsTheConfigByteAndReconnects()
	{
		OpenAdvanced();
		Process headset = Headset();
		Step("click Connect");
		// Poor signal 60 is level 3 of 5.
		WaitFor("signal 3");
		Assert.Equal(60, Find<DataController>("ThinkGear").headsetData.poorSignalValue);
		// The stub reports what it receives on standard error; the read starts before Send so the
		// line can't be missed.
		Task<string> received = headset.StandardError.ReadLineAsync();
		Step("click Send");
		Assert.True(received.Wait(5000));
		Assert.Equal("received 0x02", received.Result);

		headset.Kill();
		WaitFor("Reconnecting...");
		// A fresh stub on the same link path lets the panel reconnect.
		Headset();
		WaitFor("[Disconnect]", 15);
		Step("click Disconnect");
		WaitFor("[Connect]", 1);

		Step("click Connect");
		WaitFor("[Disconnect]");
		// The last process is the second stub.
		processes.Last().Kill();
		WaitFor("Reconnecting...");
		Step("click Stop");
		WaitFor("[Connect]", 1);
	}

	[Fact]
	public void SkipsASilentPortAndConnectsOnlyOnAValidPacket()
	{
		OpenAdvanced();
		// Two ptys joined with nothing behind them give a port that never sends data.
		Socat("pty,raw,echo=0,link=" + port + "-device");
		Step("click Connect");
		WaitFor("Scanning " + port);
		Step("click Skip");
		WaitFor("[Connect]", 1);

		Step("click Connect");
		using (FileStream device = new FileStream(port + "-device", FileMode.Open, FileAccess.Write)) {
			// Its last byte is not the inverted payload sum used by the packet below, so the panel
			// keeps scanning.
			device.Write(new byte[] { 0xAA, 0xAA, 0x04, 0x02, 0x00, 0x04, 0x10, 0x00 });
			device.Flush();
			Assert.Contains("[Skip]", Wait(1));
			// An extended code row, meditation, a raw wave row holding sync bytes, poor signal 25 and
			// attention 77.
			byte[] payload = { 0x55, 0x05, 0x10, 0x80, 0x02, 0xAA, 0xAA, 0x02, 0x19, 0x04, 0x4D };
			// Frame: two sync bytes, the payload length, the payload, then the low byte of the
			// inverted payload sum.
			device.Write(new byte[] { 0xAA, 0xAA, (byte)payload.Length }.Concat(payload).Append((byte)~payload.Sum(b => b)).ToArray());
			device.Flush();
			// Poor signal 25 shows as level 4, against level 3 for 60.
			WaitFor("signal 4", 3);
			Assert.Equal(77, Find<DataController>("ThinkGear").headsetData.attention);
		}
	}

	public override void Dispose()
	{
		foreach (Process process in processes) if (!process.HasExited) process.Kill();
		base.Dispose();
	}
}
