// Stand-in for the ad service: the "AdInitializer" object of the GamePlay scene. It shows no ads;
// it only reports each call on standard output, and its object outlives scene loads.
using System;
using UnityEngine;

public class AdInitializer : MonoBehaviour
{
	public void Awake() { DontDestroyOnLoad(gameObject); }

	public void ShowGameCompleteScreenAddNonStatic() { Console.WriteLine("ad: game complete screen"); }

	public void ShowGameFaillScreenAddNonStatic() { Console.WriteLine("ad: game fail screen"); }

	public void ShowBackToMainMenuScreenAddNonStatic() { Console.WriteLine("ad: back to main menu screen"); }
}
