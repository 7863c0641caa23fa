/*
 * Trigger zone for the animal pickup. A tractor-trolley (tag "TractorTralli") must stay inside
 * until a progress bar fills; then both vehicles are snapped to set poses, the zone hides itself,
 * a blackout shows, and the animal load and the city sell spot appear. OnTriggerEnter starts the
 * WaitForStop timer and OnTriggerExit cancels and resets it. WaitForStop both advances the bar and
 * finishes the load through the shared GamePlayController.
 */
using UnityEngine;
using System;






[Serializable]
    public class AnimalsController : MonoBehaviour {
    
    
    //Parking
    
    public GameObject stopImageObj;
    public GameObject parking;
     public bool isVehicleStop = false;
    public float parkingScale= 0;
    
    
    
    
    public GamePlayController gController;
    public Transform TTralliPos;
    public Transform TralliPos;
    
    
    
    public void Start () {
        
      	parking.SetActive(false);
		
		if( stopImageObj) {
			stopImageObj.transform.localScale = new Vector3(parkingScale, 1, 1);
		}
		
		
		
    }
    
	 public void Update () {
        
    
    }
         
    public void OnTriggerEnter (Collider other) {
    
     Debug.Log("name "+other.name);
    
    
    
    if(other.CompareTag("TractorTralli")) {
    	
    	parkingScale = 0;
    	isVehicleStop = true;
		// Ticks every 0.05 s; at 0.01 per tick the bar needs about 100 ticks, roughly 5 seconds of
		// staying inside.
		InvokeRepeating("WaitForStop", 0.05f, 0.05f);
    	
    	
     }
    
    }
    
     public void WaitForStop(){
    	
    	parkingScale +=0.01f;
    	
    	if(parkingScale >= 1 ) {
    	
    	
    		parkingScale = 0;
			parking.SetActive(false);
			isVehicleStop = false;
			CancelInvoke("WaitForStop");
    	
    gController.TractorTralli.transform.position =   TTralliPos.transform.position;
gController.TractorTralli.transform.rotation = TTralliPos.transform.rotation;
    	
    		  gController.Tralli.transform.position  = TralliPos.transform.position;
			  gController.Tralli.transform.rotation = TralliPos.transform.rotation;
    	
    	
    		// An inactive object gets no trigger events, so the load cannot start again.
    		gameObject.SetActive(false);
    	
    	
    		gController.BlackOut.SetActive(true);
		
		
		
	
		
		
		
		Invoke("AnimalLoadAnimation", 0.1f);
		
		
		
		if(gController.SelectedLevelInfo.animalsTransport) {
		
		gController.ObjectiveText.text = "Sell Your Animals to the City Market";
		
		gController.EnableMapPointWithIndex(11);
		
		}
    	}
    	
    	 // On the finishing tick isVehicleStop was just cleared, so the bar is not shown again.
    	 if (isVehicleStop){
    		parking.SetActive(true);
    		stopImageObj.transform.localScale = new Vector3(parkingScale,1, 1);
    	 }

    
    }
    
    public void  AnimalLoadAnimation ( ) {
    	
    	 gController.truckAnimals.SetActive(true); 
    	 
    	 
    	 
    	 
    	 
    	
    	 
    	
    	
    	
    	gController.SellCityPlace.SetActive(true);
  
    	
    	
    
    }
    
    
     public void OnTriggerExit (Collider other) {
    
         // Leaving early drops all progress; a later entry starts the bar from zero.
         if(other.CompareTag("TractorTralli")) {
         
         parking.SetActive(false);
			isVehicleStop = false;
			parkingScale = 0;
			CancelInvoke("WaitForStop");
         
         
         }
    
    } 
}
