using UnityEngine;
using System;

/// <summary>
/// The harvester's cutter and pipe. The pipe is out from the start where the thresher is parked
/// for the trolley; on cultivate-and-store levels the HarvestMenu pipe button puts it out and in.
/// </summary>
[Serializable]
public class CropCutter : MonoBehaviour {

	public GamePlayController gController;
	public bool isPipeOut;

	public virtual void Start() {
		isPipeOut = gController.SelectedLevelInfo.dropWheatStorageHouse && !gController.SelectedLevelInfo.cultivateAndStore;
	}

	public virtual void PipeClick() {
		isPipeOut = !isPipeOut;
	}
}
