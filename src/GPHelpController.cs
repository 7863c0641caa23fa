/*
 * Shows a help dialog with show and hide animations and swaps the help and close buttons to match,
 * opening the dialog as the scene starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GPHelpController : MonoBehaviour
{
	public bool isHelpShow;
	public GameObject HelpMenu;
	public GameObject HelpBtn;
	public GameObject CloseBtn;

	public virtual void Start()
	{
		HelpMenuShow();
		// Called at once so the close button appears immediately; HelpMenuShow schedules it again
		// after the show clip.
		HelpMenuappear();
	}
	
	public virtual void HelpClick()
	{
		// Clicks are ignored while any clip plays; hiding waits the length of the Animation's
		// default clip before deactivating the menu.
		if (!HelpMenu.animation.isPlaying)
		{
			if (isHelpShow)
			{
				isHelpShow = false;
				HelpMenu.animation.Play("DialogAnimHide");
				Invoke("HelpMenuHide", HelpMenu.animation.clip.length);
			}
			else
			{
				HelpMenuShow();
			}
		}
	}
	
	public virtual void HelpMenuShow()
	{
		isHelpShow = true;
		HelpMenu.SetActive(true);
		HelpMenu.animation.Play("DialogAnimShow");
		Invoke("HelpMenuappear", HelpMenu.animation.clip.length);
	}
	
	public virtual void HelpMenuappear()
	{
		HelpBtn.SetActive(false);
		CloseBtn.SetActive(true);
	}
	
	public virtual void HelpMenuHide()
	{
		HelpMenu.SetActive(false);
		HelpBtn.SetActive(true);
		CloseBtn.SetActive(false);
	}
	
	public virtual void Main()
	{
	}
}
