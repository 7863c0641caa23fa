/*
 * Lets the player hitch a machine to the tractor, lower it and work the field, and fills a
 * progress bar by how far the vehicle moves while cultivating. Trigger callbacks show the attach
 * button while the tractor's attacher is near. HullAttachBtnClick hitches or releases the machine,
 * and HullUpDownClick lowers or raises it; isHullDown turns true only 0.8 seconds after lowering
 * starts. On doesHull levels, FixedUpdate adds forward speed times step time to a total whenever
 * the tagged Cultivator reports cultivating, and FarmStatus draws that total against MinHullTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Boo.Lang.Runtime;

[Serializable]
public class HullMachineController : MonoBehaviour
{
	private bool isHullAttach;
	/// <summary>
	/// Set only by DownCutter after the lowering delay, cleared at once when raising starts or on
	/// release.
	/// </summary>
	public bool isHullDown;
	public GameObject HullMachine;
	public GameObject HullAttacher;
	public GameObject close;
	public GameObject open;
	public GameObject Machines;
	public GameObject hullAttachBtn;
	public GameObject hullUpDownBtn;
	public GameObject HullConnector;
	public GamePlayController gController;
	public TracterHandler TrHandler;
	public GameObject statusBar;
	public GameObject statusBarControll;
	public Sprite cultivatedImage;
	private int CurrentFarmStatus;
	/// <summary>
	/// Accumulates speed times step time, so it grows with distance covered while cultivating
	/// rather than with elapsed time alone.
	/// </summary>
	private float TimeSpendOnTractorizing;
	private float MaxFarmStatus;
	public Timer TimerController;
	public GameObject DestroyParticl;
	
	public HullMachineController()
	{
		MaxFarmStatus = 100;
	}
	
	public virtual void Start()
	{
		close.SetActive(false);
		open.SetActive(false);
		isHullAttach = false;
		isHullDown = false;
		hullAttachBtn.SetActive(false);
		hullUpDownBtn.SetActive(false);
		HullConnector.SetActive(false);
		// The machine first falls under gravity to settle on the ground; HullTankReset half a
		// second later freezes it kinematic where it landed.
		HullMachine.rigidbody.isKinematic = false;
		HullMachine.rigidbody.useGravity = true;
		statusBarControll.SetActive(false);
		Invoke("HullTankReset", 0.5f);
		if (DestroyParticl)
		{
			DestroyParticl.SetActive(false);
		}
		// The field is hidden unless the level is a hulling level, which also enables truck drive
		// mode and starts the bar empty at scale zero.
		gController.SelectedLevelInfo.Field.SetActive(false);
		if (gController.SelectedLevelInfo.doesHull)
		{
			gController.SelectedLevelInfo.Field.SetActive(true);
			gController.isTruckDriveModeEnabled = true;
			CurrentFarmStatus = 0;
			MaxFarmStatus = gController.SelectedLevelInfo.MinHullTime;
			statusBar.transform.localScale = new Vector3(CurrentFarmStatus, 1f, 1f);
		}
	}
	
	public virtual void OnTriggerStay(Collider other)
	{
		if (!isHullAttach && other.gameObject.CompareTag("TAttacher"))
		{
			hullAttachBtn.SetActive(true);
			close.SetActive(true);
			open.SetActive(false);
			if (gController.SelectedLevelInfo.doesHull)
			{
				 statusBarControll.SetActive(true);
			}
		}
		// Reparents the destroy particles onto the raw material object, so they move with it.
		if (other.CompareTag("rawMaterial") && DestroyParticl)
		{
			DestroyParticl.transform.parent = other.gameObject.transform;
		}
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
		if (!isHullAttach && other.gameObject.CompareTag("TAttacher"))
		{
			hullAttachBtn.SetActive(false);
			if (gController.SelectedLevelInfo.doesHull)
			{
				statusBarControll.SetActive(false);
			}
		}
	}
	
	public virtual void HullAttachBtnClick()
	{
		if (!isHullAttach)
		{
			isHullAttach = true;
			// Snapping to the connector's pose and going kinematic without gravity keeps the
			// machine fixed to the attacher while the tractor drives.
			HullMachine.transform.parent = HullAttacher.transform;
			HullMachine.transform.position = HullConnector.transform.position;
			HullMachine.transform.rotation = HullConnector.transform.rotation;
			HullAttacher.animation.Play("HullUpAnim");
			hullUpDownBtn.SetActive(true);
			HullConnector.SetActive(true);
			HullMachine.rigidbody.isKinematic = true;
			HullMachine.rigidbody.useGravity = false;
			close.SetActive(false);
			open.SetActive(true);
			if (gController.SelectedLevelInfo.doesHull)
			{
				// Levels 0 and 9, read from the saved LevelNo, get their own objective text and
				// map point changes on attaching.
				if ((PlayerPrefs.GetInt("LevelNo") == 0))
				{
					gController.ObjectiveText.text = "Now Plow Your Field";
					gController.HideLastSelectedMapPoint();
					gController.EnableMapPointWithIndex(5);
				}
				if ((PlayerPrefs.GetInt("LevelNo") == 9))
				{
					gController.ObjectiveText.text = "Congratulations. You Have Acquired Another Land. Now Plow On Both Lands";
					gController.HideLastSelectedMapPoint();
					gController.EnableMapPointWithIndex(5);
				}
			}
		}
		else
		{
			isHullAttach = false;
			HullMachine.transform.parent = Machines.transform;
			hullUpDownBtn.SetActive(false);
			isHullDown = false;
			// Stops a lowering or raising clip before the machine is reparented back under
			// Machines.
			if (HullAttacher.animation.IsPlaying("HullUpAnim") || HullAttacher.animation.IsPlaying("HullDownAnim"))
			{
				HullAttacher.animation.Stop();
			}
			HullConnector.SetActive(false);
			HullMachine.rigidbody.isKinematic = false;
			HullMachine.rigidbody.useGravity = true;
			Invoke("HullTankReset", 0.5f);
			close.SetActive(true);
			open.SetActive(false);
		}
	}

	public virtual void HullTankReset()
	{
		HullMachine.rigidbody.isKinematic = true;
		HullMachine.rigidbody.useGravity = false;
		HullAttacher.SetActive(true);
	}

	public virtual void HullUpDownClick()
	{
		if (!isHullDown)
		{
			// Clicks are ignored while either clip plays, so the flag cannot flip mid-animation.
			if (!HullAttacher.animation.IsPlaying("HullDownAnim") && !HullAttacher.animation.IsPlaying("HullUpAnim"))
			{
				HullAttacher.animation.Play("HullDownAnim");
				Invoke("DownCutter", 0.8f);
			}
		}
		else
		{
			if (!HullAttacher.animation.IsPlaying("HullDownAnim") && !HullAttacher.animation.IsPlaying("HullUpAnim"))
			{
				HullAttacher.animation.Play("HullUpAnim");
				isHullDown = false;
			}
		}
	}
	
	public virtual void DownCutter()
	{
		isHullDown = true;
	}
	
	public virtual void FixedUpdate()
	{
		if (gController.SelectedLevelInfo.doesHull)
		{
			// Time.deltaTime inside FixedUpdate is the fixed step, so this is the distance covered
			// in one physics step.
			float distance = gController.VehiclesController.getSelectedCar().GetForwardSpeed() * Time.deltaTime;
			// The Cultivator is looked up by tag on every physics step.
			Cultivate cultivate = GameObject.FindGameObjectWithTag("Cultivator").GetComponent(typeof(Cultivate)) as Cultivate;
			if (cultivate.isCultivating)
			{
				// The bar value is the whole-number total from before this step's addition: a
				// total of 10.7 against a MinHullTime of 20 shows as 10, a fill of 0.5.
				CurrentFarmStatus = (int) TimeSpendOnTractorizing;
				MaxFarmStatus = gController.SelectedLevelInfo.MinHullTime;
				bool wasWithinMinHullTime = TimeSpendOnTractorizing <= gController.SelectedLevelInfo.MinHullTime;
				TimeSpendOnTractorizing += distance;
				// The completion invoke is scheduled once, on the step where the total first passes
				// MinHullTime.
				if (wasWithinMinHullTime && TimeSpendOnTractorizing > gController.SelectedLevelInfo.MinHullTime)
				{
					gController.ObjectiveText.text = "Congratulations . . . Level Upgraded ";
					Invoke("HullGameCompleted", 1f);
				}
			}
			FarmStatus();
		}
	}

	public virtual void HullGameCompleted()
	{
		gController.ShowGameComplete();
	}
	
	public virtual void FarmStatus()
	{
		// Once the total exceeds MaxFarmStatus the bar is no longer redrawn and stays at its last
		// scale.
		if (CurrentFarmStatus <= MaxFarmStatus)
		{
			float fill = CurrentFarmStatus / MaxFarmStatus;
			if (statusBar)
			{
				statusBar.transform.localScale = new Vector3(fill, 1f, 1f);
			}
			if (CurrentFarmStatus >= MaxFarmStatus)
			{
				statusBar.transform.localScale = new Vector3(1f, 1f, 1f);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
