using UnityEngine;
using System;

/// <summary>
/// The GamePlay vehicles: index 0 the trolley, 1 the harvester and 2 the tractor. Input goes to the
/// driven one, which is the first until another is selected.
/// </summary>
[Serializable]
public class CarMain : MonoBehaviour {

	public CarController[] Cars;
	public int SelectedCar;

	public virtual void SelectCarAtIndex(int index) {
		SelectedCar = index;
	}

	public virtual CarController getSelectedCar() {
		return Cars[SelectedCar];
	}

	public virtual void SetVerticalInput(float value) {
		getSelectedCar().VerticalInput = value;
	}

	public virtual void SetHorizontalInput(float value) {
		getSelectedCar().HorizontalInput = value;
	}
}
