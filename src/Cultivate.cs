using UnityEngine;
using System;

/// <summary>
/// Sits on the plough, found by the "Cultivator" tag; it cultivates while the plough is lowered.
/// </summary>
[Serializable]
public class Cultivate : MonoBehaviour {

	public bool isCultivating {
		get { return (GetComponent(typeof(HullMachineController)) as HullMachineController).isHullDown; }
	}
}
