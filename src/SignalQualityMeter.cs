/*
 * Shows a persistent headset connection panel and drives connecting, scanning and reconnection. It
 * broadcasts requests through GameHelper.SendMessageToAll and reacts to the callbacks it receives.
 * The state field picks the panel layout, and reconnectState runs a retry loop while Reconnecting.
 * An error disconnect sets it Idle, Update then schedules ReconnectScan after reconnectInterval
 * seconds, ReconnectScan requests a scan and marks it Scanning, and a failed scan sets it back to
 * Idle for the next try. UpdateMeter maps poorSignalValue to a signal texture once a second.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

[Serializable]
public class SignalQualityMeter : MonoBehaviour {
	
	enum States {Disconnected, Connected, Scanning, Reconnecting};
	enum ReconnectStates {Idle, Waiting, Scanning};
	
	/// <summary>
	/// UpdateMeter picks indexes 0 to 5, so the array needs six textures.
	/// </summary>
	public Texture[] signalTextures = null;
	public float reconnectInterval = 10;
	
	DataController thinkGearData;
	/// <summary>
	/// Starts at 5, the best-signal texture, until the first UpdateMeter call.
	/// </summary>
	int signalTextureIndex = 5;
	States state = States.Disconnected;
	/// <summary>
	/// Starts at Waiting, so no reconnect is scheduled until an error disconnect or a failed
	/// reconnect scan sets it Idle.
	/// </summary>
	ReconnectStates reconnectState = ReconnectStates.Waiting;
	String portName = String.Empty;
	String configByte = "02";

	bool enableDemoMode = false;
	
	int elementHeight = 25;
	String initialPortName = String.Empty;
	
	GUISkin guiSkin = null;
	GUIStyle buttonStyle;
	GUIStyle boxStyle;
	GUIStyle disconnectedStyle;
			
	public virtual void  Awake (){
		DontDestroyOnLoad(this);
		
        thinkGearData = GameObject.Find( "ThinkGear" ).GetComponent( typeof( DataController ) ) as DataController;
        InvokeRepeating("UpdateMeter", 0, 1);
	}
	
	public virtual void  Start (){
		OnLanguageChanged();
		
		// A headset already initialized before this scene starts shows as connected at once.
		if (thinkGearData.IsHeadsetInitialized)
            state = States.Connected;
        
		// Start requests a scan with an empty port name, unlike Connect, which passes the typed
		// port or DemoMode.
		GameHelper.SendMessageToAll("OnRequestPortScan", String.Empty, SendMessageOptions.DontRequireReceiver);
       
       	guiSkin = Localizer.Skins["nsskin"];
       	boxStyle = guiSkin.FindStyle("SignalBox");
       	disconnectedStyle = guiSkin.FindStyle("SignalError");
       	buttonStyle = guiSkin.FindStyle("Language");
	}
	
	public virtual void  Update (){
		if (reconnectState == ReconnectStates.Idle){
			// Moving to Waiting before Invoke keeps later frames from scheduling a second
			// ReconnectScan.
			reconnectState = ReconnectStates.Waiting;
			Invoke("ReconnectScan", reconnectInterval);
		}
	}
	
	public virtual void  UpdateMeter (){
		if (!thinkGearData.IsHeadsetInitialized || thinkGearData.IsOffHead) {
			signalTextureIndex = 0;
		} else {
			float value = thinkGearData.headsetData.poorSignalValue;
			
			// Lower poorSignalValue means a better signal: e.g. 60 falls in 51 to 77 and picks
			// texture 3, while 107 or more picks 1, and 0 is kept for no headset or off-head.
			if (value < 25) {
				signalTextureIndex = 5;
			} else if (value >= 25 && value < 51) {
				signalTextureIndex = 4;
			} else if (value >= 51 && value < 78) {
				signalTextureIndex = 3;
			} else if (value >= 78 && value < 107) {
				signalTextureIndex = 2;
			} else if (value >= 107) {
				signalTextureIndex = 1;
			}
		}
	}
	
	public virtual void  OnGUI (){
		GUI.skin = guiSkin;
		GUI.depth = 1;
		GUILayout.BeginHorizontal( GUILayout.Width(Screen.width) );
		GUILayout.FlexibleSpace();
		// The flexible space pushes the panel to the right edge; SignalError styles the box only
		// while Disconnected.
		GUILayout.BeginHorizontal(state != States.Disconnected ? boxStyle : disconnectedStyle);
	
		States shownState = state;
		switch (shownState) {
		case States.Disconnected:
	      	if (UserStatus.isAdvancedModeEnabled) {
		        GUILayout.BeginVertical( GUILayout.Height(elementHeight));
		        GUILayout.Space(6);
		        GUILayout.BeginHorizontal();
		        GUILayout.Label("Initial port");
				GUILayout.Space(5);
				
				if (Application.platform == RuntimePlatform.WindowsPlayer) {
					GUILayout.Label("COM");
			  	    // On Windows only up to three characters are typed after a fixed COM label.
			  	    initialPortName = GUILayout.TextField(initialPortName, 3, GUILayout.Width(25) );
				} else {
					initialPortName = GUILayout.TextField(initialPortName, GUILayout.Width(180) );
				}
				
		        GUILayout.EndHorizontal();
		        GUILayout.EndVertical();
			}

	        GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
	        GUILayout.FlexibleSpace();
	        enableDemoMode = GUILayout.Toggle(enableDemoMode, "  " + Localizer.Content["connectionpanel"]["edemomode"] );
	        GUILayout.Space(3);
	        GUILayout.EndVertical();
	        
			GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
	        GUILayout.FlexibleSpace();
	        if (GUILayout.Button(Localizer.Content["connectionpanel"]["connect"], GUILayout.Width(120))) {
				
				String tempPortName = "" + initialPortName;
				
				if (Application.platform == RuntimePlatform.WindowsPlayer) {
					// The typed digits follow a Windows COM device prefix, e.g. 3 becomes
					// \\.\COM3.
					tempPortName = "\\\\.\\COM" + initialPortName;
				}
				
           		// With the demo toggle on, the literal DemoMode replaces any port name.
           		GameHelper.SendMessageToAll("OnRequestPortScan", enableDemoMode ? "DemoMode" : tempPortName, SendMessageOptions.DontRequireReceiver );    		
			}
			
	        GUILayout.EndVertical();
		
		break;
		
		case States.Scanning:
			GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
			GUILayout.FlexibleSpace();
			// portName comes from the last OnPortQueryStarted callback.
			GUILayout.Label(Localizer.Content["connectionpanel"]["scanning"] + " " + portName + "...");
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
	        GUILayout.FlexibleSpace();			
	        if (GUILayout.Button(Localizer.Content["connectionpanel"]["skip"], GUILayout.Width(120))) {
            	GameHelper.SendMessageToAll("OnRequestPortQueryCancel", null, SendMessageOptions.DontRequireReceiver);
			}			
			
	        GUILayout.EndVertical();
		
		break;
		
		case States.Connected:
				break;
		}
		
		if (shownState == States.Connected) {
			// Demo connections skip the config byte and signal texture but still offer Disconnect.
			if (!thinkGearData.IsDemo) {
				if (UserStatus.isAdvancedModeEnabled) {
					GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
					GUILayout.Space(6);
			        GUILayout.BeginHorizontal();
			        GUILayout.Label("Config Byte");
			        GUILayout.Space(5);
			        GUILayout.Label("0x");
			  	    // Hex digits without the 0x prefix, e.g. "02" parses to 2. Empty or non-hex text
			  	    // and values above FF send nothing.
			  	    configByte = GUILayout.TextField(configByte, 3, GUILayout.Width(25) );
					Byte value;
					// The click is checked first, so the text is parsed only when Send is pressed.
					if (GUILayout.Button("Send") && Byte.TryParse(configByte, System.Globalization.NumberStyles.AllowHexSpecifier, null, out value)) {
						GameHelper.SendMessageToAll("OnTransmitByte", value, SendMessageOptions.DontRequireReceiver);
					}
					GUILayout.Space(15);
			        GUILayout.EndHorizontal();
					GUILayout.EndVertical();
			    }
				GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
		        GUILayout.FlexibleSpace();
		        GUILayout.Label(Localizer.Content["connectionpanel"]["wavequality"]);
		        GUILayout.EndVertical();
		    
		    	GUILayout.BeginVertical();
		    	// Negative spacing pulls the signal texture closer to the rows around it.
		    	GUILayout.Space(-5);
		        GUILayout.Label(signalTextures[signalTextureIndex]);
		        GUILayout.Space(-10);
		        GUILayout.EndVertical();
			}
			
			GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
	        GUILayout.FlexibleSpace();
	        if (GUILayout.Button(Localizer.Content["connectionpanel"]["disconnect"], GUILayout.Width(120))) {
	            // A User status, unlike Error, leads OnHeadsetDisconnected to Disconnected rather
	            // than starting the retry loop.
	            GameHelper.SendMessageToAll("OnRequestHeadsetDisconnect", ConnectionController.DisconnectStatuses.User, SendMessageOptions.DontRequireReceiver); 
	        }
	        GUILayout.EndVertical();
		
		} else if (shownState == States.Reconnecting) {
			
			GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
			GUILayout.FlexibleSpace();
			
			// Idle and Waiting both mean a retry is pending, so they share the same text.
			switch (reconnectState) {
			case ReconnectStates.Idle:
				GUILayout.Label(Localizer.Content["connectionpanel"]["reconnecting"] + "...");
				break;
			
			case ReconnectStates.Waiting:
				GUILayout.Label(Localizer.Content["connectionpanel"]["reconnecting"] + "...");
				break;
			
			case ReconnectStates.Scanning:
				GUILayout.Label(Localizer.Content["connectionpanel"]["retry"] + " " + portName + "...");
				break;
			}
			
			GUILayout.EndVertical();
			
			GUILayout.BeginVertical( GUILayout.Height(elementHeight) );
	        GUILayout.FlexibleSpace();

	        if (GUILayout.Button(Localizer.Content["connectionpanel"]["stop"], GUILayout.Width(120))) {
				switch (reconnectState) {
				case ReconnectStates.Idle:
					break;
					
				case ReconnectStates.Waiting:
					break;
					
				case ReconnectStates.Scanning:	
					// Only an in-progress scan needs terminating; in Idle or Waiting, cancelling
					// the pending ReconnectScan is enough.
					GameHelper.SendMessageToAll("OnRequestPortScanTerminate", null, SendMessageOptions.DontRequireReceiver);
					break;
				}
				
				CancelInvoke("ReconnectScan");
				state = States.Disconnected;
			}
			
	        GUILayout.EndVertical();		
		}

      
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.EndHorizontal();
	}
	
	public virtual void  OnLanguageChanged (){
		guiSkin = Localizer.Skins["nsskin"];
	}
	
	public virtual void  OnPortScanStarted (){
		// During reconnection the panel keeps its retry text instead of switching to the Scanning
		// layout.
		if (state == States.Reconnecting)
			return;

		state = States.Scanning;
	}
	
	public virtual void  OnPortScanFailed (){
		// A failed retry sets Idle so Update schedules the next attempt; outside reconnection the
		// panel falls back to Disconnected.
		if (state == States.Reconnecting) {
			reconnectState = ReconnectStates.Idle;
		} else {
			state = States.Disconnected;
		}	
	}

    public virtual void  OnPortQueryStarted (String queryPortName){
		portName = queryPortName;
    }
    
    public virtual void  OnHeadsetConnected (String portName){
		// Any successful connection, a reconnect retry included, switches to the Connected layout.
		state = States.Connected;
    }
    
    public virtual void  ReconnectScan (){
		// Retries reuse the port typed in the Disconnected panel, with the same Windows prefix as
		// the Connect button.
		String tempPortName = initialPortName;

		if (Application.platform == RuntimePlatform.WindowsPlayer) {
			tempPortName = "\\\\.\\COM" + initialPortName;
		}
		GameHelper.SendMessageToAll("OnRequestPortScan", tempPortName, SendMessageOptions.DontRequireReceiver);
		reconnectState = ReconnectStates.Scanning;
    }
    
    public virtual void  OnHeadsetDisconnected ( ConnectionController.DisconnectStatuses d  ){
        // Only an Error disconnect starts the retry loop; any other status goes straight to
        // Disconnected.
        if (d == ConnectionController.DisconnectStatuses.Error) {
			state = States.Reconnecting;
			reconnectState = ReconnectStates.Idle;
		} else {
			state = States.Disconnected;
		}
    }

}
