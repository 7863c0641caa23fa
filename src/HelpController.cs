/*
 * Hides five help panels at scene start, and each button handler closes its own panel again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class HelpController : MonoBehaviour
{

	public GameObject RaceHelp;
	public GameObject ExcavatorModeSwitchHelp;
	public GameObject ExGearBoxHelp;
	public GameObject TruckGearBoxHelp;
	public GameObject AboutDirtHelp;
	public GamePlayController gPController;
	
	public virtual void Start()
	{
		// Nothing in this class activates these panels; each starts hidden.
		RaceHelp.SetActive(false);
		ExcavatorModeSwitchHelp.SetActive(false);
		ExGearBoxHelp.SetActive(false);
		TruckGearBoxHelp.SetActive(false);
		AboutDirtHelp.SetActive(false);
	}
	
	public virtual void FirstTimeShowObjectiveHelp()
	{
	}
	
	public virtual void RaceButton()
	{
		// The called method has an empty body, so this only hides the race panel.
		FirstTimeShowObjectiveHelp();
		RaceHelp.SetActive(false);
	}
	
	public virtual void ExcavatorModeSwitchButton()
	{
		ExcavatorModeSwitchHelp.SetActive(false);
	}
	
	public virtual void ExGearBoxButton()
	{
		ExGearBoxHelp.SetActive(false);
	}
	
	public virtual void TruckGearBoxButton()
	{
		TruckGearBoxHelp.SetActive(false);
	}
	
	public virtual void AboutDirtButton()
	{
		AboutDirtHelp.SetActive(false);
	}
	
	public virtual void Main()
	{
	}
}
