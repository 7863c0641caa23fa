/*
 * Shows the level buttons with lock overlays based on saved progress, and for an unlocked choice
 * saves it as LevelNo and loads the gameplay scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class SelectionUI : MonoBehaviour
{

	public GameObject[] Levels;
	public GameObject loading;
	public int LevelNo;
	public int lockFrom;
	public bool isSelectedHoverChange;
	public SoundController GameSounds;
	public AudioListener aListener;
	
	public virtual void Start()
	{
		// The total level count is written on every visit to this scene.
		PlayerPrefs.SetInt("TotalLevels", 20);
		loading.SetActive(false);
		LevelNo = PlayerPrefs.GetInt("LevelNo");
		lockFrom = PlayerPrefs.GetInt("lockFrom");
		if ((PlayerPrefs.GetInt("GameSounds") == 0))
		{
			aListener.enabled = true;
		}
		else
		{
			aListener.enabled = false;
		}
		LockedLevels();
	}
	
	public virtual void LockedLevels()
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			// Levels with an index above lockFrom show their second child as a lock: with lockFrom
			// 2, levels 0 to 2 are open and 3 onward locked. An unset preference reads as 0,
			// leaving only level 0 open.
			if (i > lockFrom)
			{
				Debug.Log(("locked" + i));
				Levels[i].transform.GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				Debug.Log(("un locked" + i));
				Levels[i].transform.GetChild(1).gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void LevelBPressed(int LNo)
	{
		for (int i = 0; i < Levels.Length; i++)
		{
			if (i == LNo)
			{
				// The visibility of the lock overlay decides whether the press counts; an LNo
				// outside the array matches no index and nothing happens.
				if (Levels[i].transform.GetChild(1).gameObject.activeSelf)
				{
					UnityEngine.Debug.Log(("Level " + LNo + " Locked "));
				}
				else
				{
					LevelNo = LNo;
					PlayerPrefs.SetInt("LevelNo", LevelNo);
					NextClick();
					Debug.Log(("selectedlevelNo " + LevelNo));
				}
			}
		}
	}
	
	public virtual void NextClick()
	{
		loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Debug.Log(("Level no is " + LevelNo));
		Application.LoadLevel("GamePlay");
	}
	
	public virtual void HomeClick()
	{
		loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Application.LoadLevel("MainMenu");
	}
	
	public virtual void Main()
	{
	}
}
