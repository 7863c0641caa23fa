using UnityEngine;
using System;

/// <summary>
/// Button sound of a scene. The audio source is made in Awake, so it exists before any Start.
/// </summary>
[Serializable]
public class SoundController : MonoBehaviour {

	public AudioClip ButtonClip;
	public AudioSource ButtonAudioSource;

	public virtual void Awake() {
		ButtonAudioSource = GameConstants.CreateAudioSource(ButtonClip, gameObject);
	}
}
