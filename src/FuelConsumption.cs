/*
 * Drains a fuel value once per second at one of two rates, shows it rounded to whole units, and
 * tells the game controller when it runs out. Each Start/Stop pair begins or cancels its own
 * repeating drain, so both can run at once and their rates add up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class FuelConsumption : MonoBehaviour
{

	public GamePlayController gController;
	public Text FuelText;
	public float Fuel;
	
	public virtual void Start()
	{
		FuelText.text = Fuel.ToString("0");
	}
	
	public virtual void StartComsumption()
	{
		InvokeRepeating("FuelComsumption", 0f, 1f);
	}
	
	public virtual void StopComsumption()
	{
		CancelInvoke("FuelComsumption");
	}
	
	public virtual void FuelComsumption()
	{
		// At 0.01 per second, 50 units last 5000 seconds. A tick can leave Fuel just below zero;
		// the next tick clamps it and calls OutOfFuel, which then repeats every second until the
		// drain is stopped.
		if (Fuel > 0)
		{
			Fuel -= 0.01f;
		}
		else
		{
			Fuel = 0;
			gController.OutOfFuel();
		}
		FuelText.text = Fuel.ToString("0");
	}
	
	public virtual void StartHeavyComsumption()
	{
		InvokeRepeating("HeavyFuelComsumption", 0f, 1f);
		Debug.Log(("HeavyConsumption " + gameObject.name));
	}
	
	public virtual void StopHeavyComsumption()
	{
		CancelInvoke("HeavyFuelComsumption");
	}
	
	public virtual void HeavyFuelComsumption()
	{
		if (Fuel > 0)
		{
			Fuel -= 0.05f;
		}
		else
		{
			Fuel = 0;
			gController.OutOfFuel();
		}
		FuelText.text = Fuel.ToString("0");
	}
	
	public virtual void FixedUpdate()
	{
	}
	
	public virtual void GetNeedleAngle()
	{
	}
	
	public virtual void GetFuelPercentage()
	{
	}
	
	public virtual void Main()
	{
	}
}
