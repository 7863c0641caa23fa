using UnityEngine;
using System;

/// <summary>
/// One vehicle. Positive throttle drives it forward up to TopSpeed, negative throttle brakes it to a
/// standstill and lays a skid mark while it still moves, and steering turns it while it moves.
/// </summary>
[Serializable]
public class CarController : MonoBehaviour {

	public float TopSpeed = 10;
	public float Acceleration = 5;
	public float Braking = 5;
	public float TurnSpeed = 45;
	public float SkidWidth = 0.5f;
	public Skidmarks skidmarks;
	public float VerticalInput;
	public float HorizontalInput;
	public float Speed;
	int lastSkidMark = -1;

	public virtual void FixedUpdate() {
		if(VerticalInput > 0) {
			Speed = Mathf.Min(Speed + Acceleration * VerticalInput * Time.deltaTime, TopSpeed);
			lastSkidMark = -1;
		} else if(VerticalInput < 0 && Speed > 0) {
			Speed = Mathf.Max(Speed + Braking * VerticalInput * Time.deltaTime, 0);
			lastSkidMark = skidmarks.AddSkidMark(transform.position, Vector3.up, 1, SkidWidth, lastSkidMark);
		} else {
			lastSkidMark = -1;
		}
		if(Speed > 0)
			transform.rotation = transform.rotation * Quaternion.AngleAxis(HorizontalInput * TurnSpeed * Time.deltaTime, Vector3.up);
		transform.position = transform.position + transform.forward * Speed * Time.deltaTime;
	}

	public virtual float GetForwardSpeed() {
		return Speed;
	}
}
