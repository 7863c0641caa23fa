using UnityEngine;
using System;

/// <summary>
/// Level timer slot of the GamePlay scene; the scripts only hold a reference to it.
/// </summary>
[Serializable]
public class Timer : MonoBehaviour {
}
