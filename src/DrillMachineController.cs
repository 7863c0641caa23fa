/*
 * Lets the player hitch a drill machine to the tractor, lower it and sow crops, and tracks sowing
 * progress toward the level's target. Unity's trigger callbacks show the attach button while the
 * tractor's attacher overlaps this object. DrillAttachBtnClick hitches or releases the machine,
 * and DrillUpDownClick lowers or raises it. Crops count only while the drill is down, and being
 * down requires being attached. Each counted crop goes through DrillCropStatus, which redraws the
 * bar via FarmStatus and schedules the completion screen at the target.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class DrillMachineController : MonoBehaviour
{
	/// <summary>
	/// True while the drill is parented to the tractor's attacher; the trigger handlers and the
	/// attach button branch on it first.
	/// </summary>
	private bool isDrillAttach;
	/// <summary>
	/// Turns true when lowering starts and false when raising starts or the drill is released; crop
	/// triggers count only while it is true.
	/// </summary>
	private bool isDrillDown;
	public GameObject DrillMachine;
	public GameObject DrillAttacher;
	public GameObject close;
	public GameObject open;
	public GameObject Machines;
	public GameObject drillAttachBtn;
	public GameObject drillUpDownBtn;
	public GameObject DrillConnector;
	public GamePlayController gController;
	public int CurrentFarmStatus;
	/// <summary>
	/// Starts at 100 but is replaced by the level's MinCropsToDrill in Start and again on every
	/// counted crop.
	/// </summary>
	public float MaxFarmStatus;
	public GameObject statusBar;
	public GameObject statusControll;
	/// <summary>
	/// Running total of sown crops; its inspector value is also the starting point copied into
	/// CurrentFarmStatus in Start.
	/// </summary>
	public int cropDrillCount;
	
	public DrillMachineController()
	{
		MaxFarmStatus = 100;
	}
	
	public virtual void Start()
	{
		isDrillAttach = false;
		isDrillDown = false;
		drillAttachBtn.SetActive(false);
		drillUpDownBtn.SetActive(false);
		statusControll.SetActive(false);
		close.SetActive(false);
		open.SetActive(false);
		// Crop patches are hidden unless the level is a drilling level, which also tints the bar
		// yellow and starts it empty at scale zero.
		gController.SelectedLevelInfo.EmptyCrops.SetActive(false);
		if (gController.SelectedLevelInfo.doesDrill)
		{
			gController.SelectedLevelInfo.EmptyCrops.SetActive(true);
			statusBar.GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
			CurrentFarmStatus = cropDrillCount;
			MaxFarmStatus = gController.SelectedLevelInfo.MinCropsToDrill;
			statusBar.transform.localScale = new Vector3(0f, 1f, 1f);
		}
		DrillConnector.SetActive(false);
		// The machine first falls under gravity so it settles on the ground; DrillTankReset half a
		// second later freezes it where it landed.
		DrillMachine.rigidbody.isKinematic = false;
		DrillMachine.rigidbody.useGravity = true;
		Invoke("DrillTankReset", 0.5f);
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		Debug.Log("OnTriggerStay");
		// Runs every physics step while the attacher overlaps, so the attach button stays shown
		// until the drill is attached.
		if (!isDrillAttach && other.gameObject.CompareTag("TAttacher"))
		{
			drillAttachBtn.SetActive(true);
			close.SetActive(true);
			open.SetActive(false);
			if (gController.SelectedLevelInfo.doesDrill)
			{
				 statusControll.SetActive(true);
			}
		}
		// Enables the crop's first child and destroys only its Collider, so the patch stays
		// visible but stops triggering this handler.
		if (other.gameObject.CompareTag("DrillCrop") && isDrillDown)
		{
			DrillCrops(other.gameObject);
			other.transform.GetChild(0).gameObject.SetActive(true);
			UnityEngine.Object.Destroy(other);
		}
	}

	public virtual void DrillCrops(GameObject DCrop)
	{
		// The passed crop is not read; each call counts exactly one crop.
		DrillCropStatus();
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (!isDrillAttach && other.gameObject.CompareTag("TAttacher"))
		{
			drillAttachBtn.SetActive(false);
			if (gController.SelectedLevelInfo.doesDrill)
			{
				statusControll.SetActive(false);
			}
		}
	}

	public virtual void DrillAttachBtnClick()
	{
		if (!isDrillAttach)
		{
			isDrillAttach = true;
			// Parenting to the attacher and copying the connector's pose snaps the drill into
			// place; kinematic without gravity keeps physics from pulling it off while the tractor
			// moves.
			DrillMachine.transform.parent = DrillAttacher.transform;
			DrillMachine.transform.position = DrillConnector.transform.position;
			DrillMachine.transform.rotation = DrillConnector.transform.rotation;
			DrillAttacher.animation.Play("DrillUpAnim");
			drillUpDownBtn.SetActive(true);
			DrillConnector.SetActive(true);
			DrillMachine.rigidbody.isKinematic = true;
			DrillMachine.rigidbody.useGravity = false;
			close.SetActive(false);
			open.SetActive(true);
			if (gController.SelectedLevelInfo.doesDrill)
			{
				// Levels 2 and 10, read from the saved LevelNo, get their own objective text and
				// map point changes once the drill is attached.
				if ((PlayerPrefs.GetInt("LevelNo") == 2))
				{
					gController.ObjectiveText.text = "Now Start Sowing Your Field";
					gController.HideLastSelectedMapPoint();
					gController.EnableMapPointWithIndex(10);
				}
				if ((PlayerPrefs.GetInt("LevelNo") == 10))
				{
					gController.HideLastSelectedMapPoint();
					gController.ObjectiveText.text = "Plant Rice Seeds In Both Lands With Drill Machine";
				}
			}
		}
		else
		{
			// Stops an in-progress clip before the drill is reparented back under Machines.
			if (DrillAttacher.animation.IsPlaying("DrillUpAnim") || DrillAttacher.animation.IsPlaying("DrillDownAnim"))
			{
				DrillAttacher.animation.Stop();
			}
			isDrillAttach = false;
			DrillMachine.transform.parent = Machines.transform;
			drillUpDownBtn.SetActive(false);
			isDrillDown = false;
			DrillConnector.SetActive(false);
			// Same settle-then-freeze sequence as Start: gravity for half a second, then
			// DrillTankReset makes it kinematic again.
			DrillMachine.rigidbody.isKinematic = false;
			DrillMachine.rigidbody.useGravity = true;
			Invoke("DrillTankReset", 0.5f);
			close.SetActive(true);
			open.SetActive(false);
		}
	}

	private void DrillTankReset()
	{
		DrillMachine.rigidbody.isKinematic = true;
		DrillMachine.rigidbody.useGravity = false;
		DrillAttacher.SetActive(true);
	}

	public virtual void DrillUpDownClick()
	{
		if (!isDrillDown)
		{
			// Clicks are ignored while either clip plays; isDrillDown turns true as lowering
			// begins, so crops can count before the clip ends.
			if (!DrillAttacher.animation.IsPlaying("DrillDownAnim") && !DrillAttacher.animation.IsPlaying("DrillUpAnim"))
			{
				DrillAttacher.animation.Play("DrillDownAnim");
				isDrillDown = true;
			}
		}
		else
		{
			if (!DrillAttacher.animation.IsPlaying("DrillDownAnim") && !DrillAttacher.animation.IsPlaying("DrillUpAnim"))
			{
				DrillAttacher.animation.Play("DrillUpAnim");
				isDrillDown = false;
			}
		}
	}

	/// <summary>
	/// Counts the crop first, so the Nth crop sown shows as N. With a target of 10, the 10th crop is
	/// the one that completes the level.
	/// </summary>
	public virtual void DrillCropStatus()
	{
		cropDrillCount++;
		CurrentFarmStatus = cropDrillCount;
		MaxFarmStatus = gController.SelectedLevelInfo.MinCropsToDrill;
		FarmStatus();
		Debug.Log((("CropsCultivated " + CurrentFarmStatus) + " min crops to Cultivate " + MaxFarmStatus));
		// Completion fires once, at the crop where the count reaches the target. The one-second
		// delay lets the message show before the complete screen.
		if (CurrentFarmStatus == MaxFarmStatus)
		{
			gController.ObjectiveText.text = "Congratulations . . . Level Upgraded ";
			Invoke("DrillGameCompleted", 1f);
		}
	}

	public virtual void DrillGameCompleted()
	{
		gController.ShowGameComplete();
	}
	
	public virtual void FarmStatus()
	{
		Debug.Log((("CropsCultivated " + CurrentFarmStatus) + " MaxFarmStatus " + MaxFarmStatus));
		// Counts above the target skip the update, so the bar stays at the full scale it reached
		// at the target crop.
		if (CurrentFarmStatus <= MaxFarmStatus)
		{
			// CurrentFarmStatus is an int but MaxFarmStatus a float, so this is real division: 4
			// sown against a target of 10 gives a fill of 0.4.
			float fill = CurrentFarmStatus / MaxFarmStatus;
			if (statusBar)
			{
				statusBar.transform.localScale = new Vector3(fill, 1f, 1f);
			}
			if (CurrentFarmStatus >= MaxFarmStatus)
			{
				statusBar.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			Debug.Log((("percentage " + fill)));
		}
	}
	
	public virtual void Main()
	{
	}
}
