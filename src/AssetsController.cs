/*
 * Trigger zone for the hay stock pickup, run like the animal zone. A "TractorTralli" object must
 * stay inside while WaitForStop fills the stopImageObj bar by 0.01 every 0.05 s, about 5 seconds
 * in all; leaving cancels and resets it. When the bar is full, the tractor and trolley are placed
 * at TTralliPos and TralliPos, the zone hides itself, BlackOut shows, and AssetsLoadAnimation
 * reveals the loaded hay and the city sell spot.
 */
using UnityEngine;
using System;




	
[Serializable]
    public class AssetsController : MonoBehaviour {
    
    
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
		
		
			// parkingScale starts at 0, so the bar begins collapsed to zero width.
			stopImageObj.transform.localScale = new Vector3(parkingScale, 1, 1);
		
		
		
    }
    
   
         
    
    public void OnTriggerEnter (Collider other) {
    
    
    
    
    if(other.CompareTag("TractorTralli")) {
    	
    	parkingScale = 0;
    	isVehicleStop = true;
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
    	
    			
    	
    		gameObject.SetActive(false);
    	
    	
    	
    		gController.BlackOut.SetActive(true);
		
		
		
	
		
		
		Invoke("AssetsLoadAnimation", 0.1f);
		
		
		
// Only the objective text changes here; no map point is enabled.
if(gController.SelectedLevelInfo.assetsTransport)
		gController.ObjectiveText.text = "Sell Your Hay Stock to the City Market";
		
    	}
    	
    	 // Shows and scales the bar only while a load is in progress; the finishing tick has
    	 // already cleared the flag.
    	 if (isVehicleStop){
    		parking.SetActive(true);
    		stopImageObj.transform.localScale = new Vector3(parkingScale,1, 1);
    	 }

    
    }
    
    
    
     public void  AssetsLoadAnimation ( ) {
    	
    	 
     gController.truckAssets.SetActive(true);
    	
    	
    	
    	
    	gController.SellCityPlace.SetActive(true);
  
    	
    	
    
    }
    
    
    
    
    
    
    
    
     public void OnTriggerExit (Collider other) {
    
         if(other.CompareTag("TractorTralli")) {
         
         parking.SetActive(false);
			isVehicleStop = false;
			parkingScale = 0;
			CancelInvoke("WaitForStop");
         
         
         }
    
    } 
}
