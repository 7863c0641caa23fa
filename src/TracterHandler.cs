using UnityEngine;
using System;

/// <summary>
/// Tractor handler slot of the plough; the scripts only hold a reference to it.
/// </summary>
[Serializable]
public class TracterHandler : MonoBehaviour {
}
