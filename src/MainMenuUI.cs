/*
 * Runs the main menu: restores the saved sound and player name state on start, opens and closes
 * the settings panel, and loads the level selection scene. PlayerPrefs keys are the shared state.
 * GameSounds, FirstTime, ShowHelp and UserName are read on start and written by the handlers, so
 * choices carry over to later runs and scenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class MainMenuUI : MonoBehaviour
{
	public SoundController GameSounds;
	public GameObject Setting;
	public Toggle soundToggle;
	public AudioListener aListener;
	public GameObject SOn;
	public GameObject SOff;
	public Text InputText;
	public Text HelloNameText;
	public GameObject NameField;
	public GameObject EnterNameFullScreen;
	public Text InputTextFullScreen;
	public GameObject loading;
	
	public virtual void Start()
	{
		loading.SetActive(false);
		Setting.SetActive(false);
		HelloNameText.active = false;
		// A FirstTime of 0, as on a first launch or after GameConstants.ResetAll, is recorded as
		// seen and resets ShowHelp to 0.
		if ((PlayerPrefs.GetInt("FirstTime") == 0))
		{
			PlayerPrefs.SetInt("FirstTime", 1);
			PlayerPrefs.SetInt("ShowHelp", 0);
		}
		InitSounds();
		InitNameController();
	}
	
	public virtual void InitSounds()
	{
		// GameSounds 0 means sound on and 1 means off, matching what SoundToggleClick stores;
		// disabling the listener silences everything heard in the scene.
		if ((PlayerPrefs.GetInt("GameSounds") == 0))
		{
			aListener.enabled = true;
			SOn.SetActive(true);
			SOff.SetActive(false);
		}
		else
		{
			aListener.enabled = false;
			SOn.SetActive(false);
			SOff.SetActive(true);
		}
	}
	
	public virtual void InitNameController()
	{
		EnterNameFullScreen.SetActive(false);
		Debug.Log(("user name " + PlayerPrefs.GetString("UserName")));
		// An empty saved name becomes the placeholder Player and opens the full-screen prompt. A
		// saved name of Player, defaulted or typed, keeps the inline name field instead of the
		// greeting.
		if ((PlayerPrefs.GetString("UserName") == string.Empty))
		{
			PlayerPrefs.SetString("UserName", "Player");
			EnterNameFullScreen.SetActive(true);
		}
		if ((PlayerPrefs.GetString("UserName") == "Player"))
		{
			NameField.SetActive(true);
		}
		else
		{
			HelloNameText.active = true;
			HelloNameText.text = "Hello  " + PlayerPrefs.GetString("UserName");
			NameField.SetActive(false);
		}
	}
	
	public virtual void Cross()
	{
		EnterNameFullScreen.SetActive(false);
	}
	
	public virtual void FullScreenNameController()
	{
		if (EnterNameFullScreen.activeSelf)
		{
			EnterNameFullScreen.SetActive(false);
		}
		HelloNameText.active = true;
		HelloNameText.text = "Hello  " + InputTextFullScreen.text;
		NameField.SetActive(false);
		// The input text is saved as is, so an empty entry is stored empty and the prompt opens
		// again on the next start.
		PlayerPrefs.SetString("UserName", InputTextFullScreen.text);
	}
	
	public virtual void NameController()
	{
		HelloNameText.active = true;
		HelloNameText.text = "Hello  " + InputText.text;
		NameField.SetActive(false);
		PlayerPrefs.SetString("UserName", InputText.text);
	}
	
	public virtual void PlayClick()
	{
		if (Setting.activeSelf)
		{
			Setting.SetActive(false);
		}
		loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Application.LoadLevel("LevelSelection");
	}
	
	public virtual void SettingClick()
	{
		GameSounds.ButtonAudioSource.Play();
		if (!Setting.activeSelf)
		{
			Setting.SetActive(true);
		}
	}
	
	public virtual void BackClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Setting.SetActive(false);
	}
	
	public virtual void SoundToggleClick()
	{
		GameSounds.ButtonAudioSource.Play();
		Debug.Log(("value " + soundToggle.isOn));
		if (soundToggle.isOn)
		{
			aListener.enabled = true;
			SOn.SetActive(true);
			SOff.SetActive(false);
			PlayerPrefs.SetInt("GameSounds", 0);
		}
		else
		{
			aListener.enabled = false;
			SOn.SetActive(false);
			SOff.SetActive(true);
			PlayerPrefs.SetInt("GameSounds", 1);
		}
	}
	
	public virtual void Main()
	{
	}
}
