/*
 * Keeps this component alive across scene loads once it has awoken.
 */
using System;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

[Serializable]
public class DontDestroyOnLoad : MonoBehaviour {
	public virtual void  Awake (){
		DontDestroyOnLoad(this);
	}
}
