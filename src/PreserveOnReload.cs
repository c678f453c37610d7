/*
 * Marks this component to survive scene loads, starting from its Awake call.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

[Serializable]
public class PreserveOnReload : MonoBehaviour {
	public virtual void  Awake (){
		DontDestroyOnLoad(this);
	}
	
}
