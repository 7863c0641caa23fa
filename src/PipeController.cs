/*
 * Fills a trolley with wheat from a harvester's pipe. When the trolley body enters this trigger
 * with the pipe out, particles start after half a second and LoadTralli adds one unit every 0.15
 * seconds. WheatStatus turns CurrentWheat over totalWheat into the progress bar width, the load's
 * height and its fade-in alpha. Leaving the trigger cancels both pending invokes, and reaching
 * totalWheat stops loading.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class PipeController : MonoBehaviour
{
	public CropCutter cropCutterController;
	public GameObject Particlup;
	public float totalWheat;
	public float CurrentWheat;
	public GameObject TralliWheatStatus;
	public GameObject TralliWheatStatusBg;
	public GameObject TralliWheat;
	
	public virtual void Start()
	{
		if (Particlup)
		{
			Particlup.SetActive(false);
		}
		TralliWheatStatus.SetActive(false);
		TralliWheatStatusBg.SetActive(false);
		TralliWheatStatus.transform.localScale = new Vector3(0f, 1f, 1f);
		// The load mesh starts flattened to zero height; WheatStatus grows its Y scale with the
		// fill.
		TralliWheat.transform.localScale = new Vector3(1f, 0f, 0.7292127f);
		TralliWheat.SetActive(false);
	}
	
	public virtual void particlupShow()
	{
		if (Particlup)
		{
			Particlup.SetActive(true);
			TralliWheatStatus.SetActive(true);
			TralliWheatStatusBg.SetActive(true);
			LoadWheat();
		}
	}

	public virtual void particlupHide()
	{
		Particlup.SetActive(false);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Once CurrentWheat reaches 100 the trolley counts as full, and entering again starts
		// nothing.
		if (other.gameObject.CompareTag("tralliBody") && CurrentWheat < 100)
		{
			if (cropCutterController.isPipeOut)
			{
				Invoke("particlupShow", 0.5f);
			}
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("tralliBody"))
		{
			Particlup.SetActive(false);
			// Leaving stops loading, and the particles still pending from entering, but the
			// progress bar stays visible with its background hidden.
			CancelInvoke("particlupShow");
			CancelInvoke("LoadTralli");
			TralliWheatStatusBg.SetActive(false);
		}
	}
	
	public virtual void LoadWheat()
	{
		InvokeRepeating("LoadTralli", 0.15f, 0.15f);
	}

	public virtual void LoadTralli()
	{
		CurrentWheat += 1;
		Debug.Log((("CurrentWheat " + CurrentWheat) + " WheatStorePlace " + !cropCutterController.gController.WheatStorePlace.activeSelf));
		// From the sixth unit on, the store house is revealed once; later ticks see it active and
		// skip this block.
		if (CurrentWheat > 5)
		{
			if (!cropCutterController.gController.WheatStorePlace.activeSelf)
			{
				cropCutterController.gController.WheatStorePlace.SetActive(true);
				if (cropCutterController.gController.SelectedLevelInfo.dropWheatStorageHouse)
				{
					cropCutterController.gController.ObjectiveText.text = "Store Your Wheat Trolly in Wheat Store House ";
					cropCutterController.gController.EnableMapPointWithIndex(8);
				}
				if (cropCutterController.gController.SelectedLevelInfo.cultivateAndStore)
				{
					cropCutterController.gController.ObjectiveText.text = "Store Your Wheat Trolly in Wheat Store House ";
				}
			}
		}
		WheatStatus();
	}

	public virtual void WheatStatus()
	{
		Debug.Log((("CurrentWheat " + CurrentWheat) + " totalWheat " + totalWheat));
		if (CurrentWheat <= totalWheat)
		{
			float fill = CurrentWheat / totalWheat;
			if (TralliWheatStatus)
			{
				TralliWheatStatus.transform.localScale = new Vector3(fill, 1f, 1f);
				TralliWheat.SetActive(true);
				float alpha = 1f;
				// The load fades in over the first fifth: a fill of 0.1 gives alpha 0.5, and from
				// 0.2 up it is fully opaque.
				if (fill < 0.2f)
				{
					alpha = fill * 5;
				}
				TralliWheat.renderer.material.color = new Color(TralliWheat.renderer.material.color.r, TralliWheat.renderer.material.color.g, TralliWheat.renderer.material.color.b, alpha);
				TralliWheat.transform.localScale = new Vector3(1f, fill, 0.7292127f);
				Debug.Log((("Percentage " + fill + " Transparency " + alpha + " value " + fill)));
			}
			if (CurrentWheat >= totalWheat)
			{
				TralliWheatStatus.transform.localScale = new Vector3(1f, 1f, 1f);
				CancelInvoke("LoadTralli");
				// With totalWheat of 100, a full load takes 100 ticks, about 15 seconds; setting
				// 100 here is what blocks reloading on re-entry.
				CurrentWheat = 100f;
				Particlup.SetActive(false);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
