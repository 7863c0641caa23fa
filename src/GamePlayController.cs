/*
 * Runs one gameplay scene. On Start it reads the level number, user name and sound setting from
 * PlayerPrefs, hides every mission object, then activates the chosen level's field and lights the
 * objects and map points its task flags need. Vehicle changes update the objective text and map
 * markers through SelectingVehicleHelp, while pickup zones call back into its shared fields.
 * Finishing or running out of fuel shows an overlay and nearly freezes time; the menu buttons
 * restore Time.timeScale to 1 before loading a scene.
 */
using UnityEngine;
using System;
using UnityEngine.UI;



[Serializable]
 public class GamePlayController : MonoBehaviour {	
	 

	 
public int LevelNo;
/// <summary>
/// Unlock counter stored under the "lockFrom" key; read and raised only in FinalGameComplete.
/// </summary>
int lockFrom;
 
 public LevelInfo[] Levels;
 
 public LevelInfo SelectedLevelInfo;
 
 public GameObject GameCompleteController;
 public GameObject GameOverController;
 
 public Text ObjectiveText;
 
 
 public GameObject PausedController;
 public GameObject OutOfFuelController;
 
 public Timer TimerController;  
 public GameObject Tralli;
 public GameObject TractorTralli;
 public GameObject Tractor;
 public GameObject Threshor;
 public CarMain VehiclesController;
 
 
 
 public bool isTruckDriveModeEnabled = false;
 
 public Transform ThreshorPositionForWheat;
 public Transform CutterPositionForWheat;
 
 public GameObject ShadePositionForWheat;
 public GameObject Cutter;
 


	
 public GameObject BlackOut;
	
 public GameObject truckAnimals;
 public GameObject AnimalsPickPlace;
 public GameObject WheatStorePlace;
 public GameObject SellCityPlace;
 




 
  public GameObject truckAssets;
 public GameObject AssetsPickPlace;
 
   public GameObject tralliParticle;
 
 
 
  
 public GameObject truckWheatBags;
 
     public GameObject WheatBagsPickPlace;
 
 
 
 public TextMesh UserNameText;
 
 public AudioListener aListener;
 
 public SoundController GameSounds;
 
 public GameObject loading;
 public GameObject HarvestMenu;
 public GameObject HarvestStat;

 
 public GameObject[]  MapPoints;
 
 /// <summary>
 /// Index of the marker last shown by EnableMapPointWithIndex, so HideLastSelectedMapPoint can
 /// clear it.
 /// </summary>
 public int LastSelectedMapPoint;
 
 
 
 public Material[] CropMaterials;
 
 public Texture WheatTexture;
 public Texture RiceTexture;
 
 
 	public void Start () {

	 if(MapPoints != null) {
			for(int i = 0; i < MapPoints.Length; i++) {
			if(MapPoints[i] != null)
				MapPoints[i].SetActive(false);
			} 
		
		
		
		}
		
		
		
		// A missing key reads as 0, so sound is on unless the setting was stored as non-zero.
		if(PlayerPrefs.GetInt("GameSounds") == 0) {
			aListener.enabled = true;
		} else  {
			aListener.enabled = false;
		
		}
	 
	 
	 
	 loading.SetActive(false);
	 
	  LevelNo = PlayerPrefs.GetInt("LevelNo");
	  
	  Debug.Log( "GamePlay Level "+LevelNo);
	  
	  String UserNameTemp= PlayerPrefs.GetString("UserName");
	  
	  UserNameText.text = UserNameTemp+"";
	  
	  
	  
	  // InitValues must run before InitLevels, because it hides the pickup places, shade and sell
	  // spot that InitLevels then shows for the selected level.
	  InitValues();
		
		
		InitLevels();
	 
	 for(int i = 0; i < CropMaterials.Length; i++ ) {
	 // Levels 0 to 9 give the shared crop materials the wheat texture; level 10 and above get the
	 // rice texture.
	 if( PlayerPrefs.GetInt("LevelNo")<10 ) {
	  			
				Debug.Log("Setting wheat texture");
				CropMaterials[i].mainTexture = WheatTexture;
			} else  {
				
				CropMaterials[i].mainTexture = RiceTexture;
				Debug.Log("Setting rice texture");
			}
	 
	 }

	}

	
	
	public void SelectingVehicle(  int index ) {
	// Ends the stop that getting out of the last vehicle started, so the one taken can drive.
	CancelInvoke("StoppingVehicle");
	VehiclesController.SelectCarAtIndex(index);
	SelectingVehicleHelp(index);
	}
	
	/// <summary>
	/// The checks are separate ifs, so when several level flags match the same index, the last
	/// matching block sets the objective text. Index 1 texts speak of the harvest cutter, index 2
	/// of tractor attachments and index 0 of the trolley.
	/// </summary>
	public void SelectingVehicleHelp(  int index ) {
	
		if( SelectedLevelInfo.doesCultivates && index == 1 ) {
			ObjectiveText.text = "Attach Cutter with Harvest";
			
			HideLastSelectedMapPoint();
			EnableMapPointWithIndex(1);
		
		}
	
		
		
		
		
		if( SelectedLevelInfo.doesHull  && index == 2 ) {
			HideLastSelectedMapPoint();
			EnableMapPointWithIndex(4);
			ObjectiveText.text = "Attach Blade with Tractor";
			
		}
		
		
		
		
		
		
		if( SelectedLevelInfo.dropWheatStorageHouse && index == 0 ) {
		 ObjectiveText.text = "Find Red Spot and Fill Your Trolly with Wheat";
		 HideLastSelectedMapPoint();
		}
		
		
			
		
		
		
		if( SelectedLevelInfo.doesDrill && index == 2 ) {
			ObjectiveText.text = "Attach Drill Machine with Tractor";
			HideLastSelectedMapPoint();
			EnableMapPointWithIndex(9);
		
		}
		
		
		
		
		if( SelectedLevelInfo.animalsTransport && index == 0 ) {
			HideLastSelectedMapPoint();
			ObjectiveText.text = "Find Red Spot and Load Animals in Trolly";
			 
		}
		
		
		if( SelectedLevelInfo.doesWater && index == 2 ) {
		 
				ObjectiveText.text = "Attach Water Tank with Tractor";
				HideLastSelectedMapPoint();
				EnableMapPointWithIndex(12);
			
		}
		
		if( SelectedLevelInfo.doesSpray && index == 2 ) {
		 
			ObjectiveText.text = "Attach Chemical Spray Machine with Tractor";
			HideLastSelectedMapPoint();
			EnableMapPointWithIndex(13);
		}
		
		
		
		
		if( SelectedLevelInfo.assetsTransport && index==0 ) {
			ObjectiveText.text = "Find Red Spot and Load Hay Stock in Trolly";
			HideLastSelectedMapPoint();
		}
		
		
		
		
		// For cultivateAndStore the harvest menu and stats show only while index 1 is chosen;
		// choosing index 0 hides them.
		if( SelectedLevelInfo.cultivateAndStore && index==1 ) {
			ObjectiveText.text = "Attach Cutter with Harvest";
			HarvestMenu.SetActive(true);
			HarvestStat.SetActive(true);
		}	
		
		
		if( SelectedLevelInfo.cultivateAndStore && index==0 ) {
			ObjectiveText.text = "Drive Trolly Under the Harvest Pipe and Fill Your Trolly with Wheat";
			HideLastSelectedMapPoint();
			HarvestMenu.SetActive(false);
			HarvestStat.SetActive(false);
		}	
		
		
		if( SelectedLevelInfo.wheatTransport && index==0 ) {
				ObjectiveText.text = "Find Red Spot and Load Wheat Bags in Trolly";
				HideLastSelectedMapPoint();
		}
	}
	
	 
	
	public void DisSelectingVehicle(  ) {
		// Repeats every 0.1 s until SelectingVehicle takes the next vehicle.
		InvokeRepeating("StoppingVehicle",0.1f,0.1f);
	}
	
	
	public void StoppingVehicle(  ) {
		// -10 is passed as vertical input on each call, driving the vehicle just left to a stop.
		VehiclesController.SetVerticalInput(-10);
	}
	

	
	public void  InitValues() {
	
	
		// Hides every pickup, sell and storage place, the loaded cargo, the wheat shade and all
		// end-of-game overlays, so InitLevels starts from a blank scene.
		WheatBagsPickPlace.SetActive(false);
		
		 truckWheatBags.SetActive(false);
	
		tralliParticle.SetActive(false);
			
			AssetsPickPlace.SetActive(false);
			
			SellCityPlace.SetActive(false);
			
			WheatStorePlace.SetActive(false);
			
			truckAssets.SetActive(false);
		
			
			
			AnimalsPickPlace.SetActive(false);
			
			truckAnimals.SetActive(false);
	
	
	
	 ShadePositionForWheat.SetActive(false);
	
		OutOfFuelController.SetActive(false);
		GameOverController.SetActive(false);
		
	
			 GameCompleteController.SetActive(false);
		
	
		PausedController.SetActive(false);
		
		isTruckDriveModeEnabled = false;

	}
	

	
	
	public void EnableMapPointWithIndex( int ind) {
		
		// ind must be a valid MapPoints index; a null slot is skipped but still recorded as last
		// selected.
		if(MapPoints[ind] != null)
				MapPoints[ind].SetActive(true);
			
			LastSelectedMapPoint=ind;
	
	}
	
	public void  DisableMapPointWithIndex(int ind ) {
		
		if(MapPoints[ind] != null)
				MapPoints[ind].SetActive(false);
	
	}
	
	public void  HideLastSelectedMapPoint() {
		
		// Hides only the most recent marker; markers enabled earlier stay on.
		if(MapPoints[ LastSelectedMapPoint  ] != null)
		MapPoints[ LastSelectedMapPoint  ].SetActive(false);
	
	}
	
	/// <summary>
	/// Like SelectingVehicleHelp, these are independent ifs, so with several flags the last one
	/// sets the text while every matching marker is lit. Markers 0, 3 and 6 go with the harvester,
	/// tractor and trolley starting texts.
	/// </summary>
	public void InitStartingHelp() {
		
		
		
		if(SelectedLevelInfo.doesCultivates) {
		
			ObjectiveText.text = "Go and Drive Harvester";
			
			EnableMapPointWithIndex(0);
		
		}
		
		
		if(SelectedLevelInfo.doesHull) {
			EnableMapPointWithIndex(3);
			ObjectiveText.text = "Go and Drive Tractor";
		}
		
		
		if(SelectedLevelInfo.dropWheatStorageHouse) {
		 ObjectiveText.text = "Go and Drive Tractor Trolly";
		 EnableMapPointWithIndex(6);
		 Debug.Log("Tractor Trallu Also") ;
		}
	
		
		
		
		
		if(SelectedLevelInfo.doesDrill) {
			
			
			
				ObjectiveText.text = "Go and Drive Tractor";
				EnableMapPointWithIndex(3);
			
		}
		
		if(SelectedLevelInfo.animalsTransport) {
				ObjectiveText.text = "Go and Drive Tractor Trolly";
				EnableMapPointWithIndex(6);
		}
		
		
		if(SelectedLevelInfo.doesWater) {
		
				ObjectiveText.text = "Go and Drive Tractor";
				EnableMapPointWithIndex(3);
		}
		
		if(SelectedLevelInfo.doesSpray) {
		
			ObjectiveText.text = "Go and Drive Tractor";
			EnableMapPointWithIndex(3);
		}
		
		
		
		
		if(SelectedLevelInfo.assetsTransport) {
				ObjectiveText.text = "Go and Drive Tractor Trolly";
				EnableMapPointWithIndex(6);
		}
		
		// cultivateAndStore turns markers 0 and 6 back off, even if doesCultivates,
		// dropWheatStorageHouse, animalsTransport or assetsTransport lit them above.
		if(SelectedLevelInfo.cultivateAndStore) {
			ObjectiveText.text = "Go and Drive Harvester";
			DisableMapPointWithIndex(0);
			DisableMapPointWithIndex(6);
			
			
			
		}	
		
		if(SelectedLevelInfo.wheatTransport) {
				ObjectiveText.text = "Go and Drive Tractor Trolly";
		}

	}

	public void InitLevels( ) {
	
	Debug.Log("Level No is "+LevelNo);
	
		// Only the field at LevelNo is shown; LevelNo must be below Levels.Length and that level's
		// Field must be set, while other fields may be null.
		for(int i = 0; i < Levels.Length; i++) {
			
			LevelInfo li = Levels[i];
			
			
			if( i != LevelNo )
			{
			
				
				if(li.Field != null)
					li.Field.SetActive(false);
			
			
			
			} else {
				
				
				li.Field.SetActive(true);
			
			}
		
		}
		
		
		
			SelectedLevelInfo = Levels[LevelNo];
			
			ObjectiveText.text = SelectedLevelInfo.LevelText+"";
		
			
			
		
		
		
		
		
		
		InitStartingHelp();
		
		
		
		
		// Phase 1 levels that are not cultivateAndStore move the thresher and cutter to their
		// wheat poses and show the shade.
		if(SelectedLevelInfo.dropWheatStorageHouse && !SelectedLevelInfo.cultivateAndStore) {
			Threshor.transform.position =   ThreshorPositionForWheat.position;
			Threshor.transform.rotation =   ThreshorPositionForWheat.rotation;
			Cutter.transform.position =   CutterPositionForWheat.position;
			Cutter.transform.rotation =   CutterPositionForWheat.rotation;
			ShadePositionForWheat.SetActive(true);
		}
		
		
		bool tempPickUp = false;
		
		if(SelectedLevelInfo.animalsTransport) {
			tempPickUp = true;
			AnimalsPickPlace.SetActive(true);
		}
		
		if(SelectedLevelInfo.assetsTransport) {
			tempPickUp = true;
			AssetsPickPlace.SetActive(true);
		}
		
		
		if(SelectedLevelInfo.wheatTransport) {
			tempPickUp = true;
			WheatBagsPickPlace.SetActive(true);
		}
		
		// Any of the three transport flags moves SellCityPlace to the level's TransportPosition,
		// which must then be set.
		if(tempPickUp) {
			SellCityPlace.transform.position = SelectedLevelInfo.TransportPosition.position;
			SellCityPlace.transform.rotation = SelectedLevelInfo.TransportPosition.rotation;
		}
		
		
	}
	
	
	
	
	public void initPlayerPosition( GameObject player )  {
	 
	 if(SelectedLevelInfo!=null && player) {

			player.transform.position = SelectedLevelInfo.playerPosition.position;
			player.transform.rotation = SelectedLevelInfo.playerPosition.rotation;
	 }
	}
	
	 public void ShowGameComplete()  {
		 // The 1 s delay runs in scaled time, so pausing first would hold it back.
		 Invoke("FinalGameComplete",1);
		}
		
		 public void FinalGameComplete()  {
			
			GameObject.Find("AdInitializer").SendMessage("ShowGameCompleteScreenAddNonStatic");
			
			lockFrom = PlayerPrefs.GetInt("lockFrom");
			
			// Raises the unlock by one only when this level is at or beyond it and is not the
			// last. Example with TotalLevels 10: finishing level 3 with lockFrom 3 stores 4,
			// replaying level 2 leaves 4, and level 9 never raises it.
			if( (lockFrom <= LevelNo) && (LevelNo < PlayerPrefs.GetInt("TotalLevels")-1) ) {
				lockFrom++;
				PlayerPrefs.SetInt("lockFrom",lockFrom);
			}
			
			 GameCompleteController.SetActive(true);
			 // A tiny positive scale nearly freezes play while the overlay shows.
			 Time.timeScale =0.000001f;
		}
		
		public void GameOver() {
			// Unlike OutOfFuel, this keeps time at its current scale.
			GameOverController.SetActive(true);
			
			GameObject.Find("AdInitializer").SendMessage("ShowGameFaillScreenAddNonStatic");
		
		}
		
		public void OutOfFuel() {
			OutOfFuelController.SetActive(true);
			
				GameObject.Find("AdInitializer").SendMessage("ShowGameFaillScreenAddNonStatic");
			Time.timeScale =0.000001f;
		}
		
		
		public void TimesUp() {
			
		}
		
		
		
		
		public void PausedClick() {
			 GameSounds.ButtonAudioSource.Play();
			 Time.timeScale =0.0001f;
			PausedController.SetActive(true);
		
		}
		
		
		public void ResumedClick() {
			
			 GameSounds.ButtonAudioSource.Play();
			 Time.timeScale =1;
			PausedController.SetActive(false);
		
		}
		
		public void RestartClick() {
			loading.SetActive(true);
			GameSounds.ButtonAudioSource.Play();
			// Time.timeScale persists across scene loads, so it is reset before reloading.
			Time.timeScale =1;
			Application.LoadLevel("GamePlay");
		
		}
		
		public void NextClick() {
			loading.SetActive(true);
			
			GameSounds.ButtonAudioSource.Play();
			Time.timeScale =1;
			LevelNo++;
			// Clamped to the last level: with TotalLevels 10, NextClick on level 9 stores 9 again
			// and replays it.
			if(LevelNo > PlayerPrefs.GetInt("TotalLevels")-1)
						LevelNo = PlayerPrefs.GetInt("TotalLevels")-1;
		
		
		Debug.Log("Starting Level No "+LevelNo+" On Next Button Click");
		
		// Saved before the reload because Start reads LevelNo back from PlayerPrefs.
		PlayerPrefs.SetInt("LevelNo",LevelNo );
			Application.LoadLevel("GamePlay");
		
		}
		
		public void HomeClick() {
			loading.SetActive(true);
				GameSounds.ButtonAudioSource.Play();
			Time.timeScale =1;
			Application.LoadLevel("LevelSelection");
			
			 GameObject.Find("AdInitializer").SendMessage("ShowBackToMainMenuScreenAddNonStatic");
			
		
		}
	
	
	
	
}
