/*
 * Holds static game-wide values and a helper that adds a stopped, non-looping AudioSource with a
 * given clip to a GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class GameConstants
{
	[NonSerialized]
	public static int ExcavatorNo;
	[NonSerialized]
	public static float LevelTime;
	[NonSerialized]
	public static int LevelNo;
	[NonSerialized]
	public static int LevelLockFrom;
	
	static GameConstants()
	{
		ExcavatorNo = 0;
		LevelLockFrom = 1;
	}
	
	public virtual void ResetAll()
	{
		// MainMenuUI.Start treats a FirstTime of 0 as a first launch.
		PlayerPrefs.SetInt("FirstTime", 0);
	}
	
	public static AudioSource CreateAudioSource(AudioClip clip, GameObject gameObject)
	{
		// Each call adds a new AudioSource component, even when the object already has one.
		AudioSource audioSource = (AudioSource) gameObject.AddComponent(typeof(AudioSource));
		audioSource.clip = clip;
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.Stop();
		return audioSource;
	}
	
	public virtual void Main()
	{
	}
}
