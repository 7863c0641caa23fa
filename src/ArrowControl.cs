/*
 * One of two on-screen steering arrows. While held, its value moves toward DestinValue at one unit
 * per second and is sent as horizontal input; after release it eases back to zero and copies its
 * value into the other arrow so both stay in step.
 */
using UnityEngine;
using System;






[Serializable]
    public class ArrowControl : MonoBehaviour {
    public GameObject InputController;
    
    
    
    public float value;//from -1 to 1
    
    public float DestinValue;
    
    public bool Pressed;
    
    public bool RecentReleased;
    
    
    
    public GameObject TheOtherArrow;
    
    public void Start () {
    
    }
    
    
    public void DisableAll () {
    Pressed = false;
    RecentReleased = false;
    
    }
    
    
    public void ButtonPressed () {
    
    
    	Pressed = true;
    	RecentReleased = false;
    	
    	// Stops the other arrow from pressing or easing back, so only this one drives the input.
    	TheOtherArrow.SendMessage("DisableAll");
    }
    
    public void SyncValue (  float v) {
    value = v;
    
    }
    
    
     
    public void ButtonReleased () {
    RecentReleased = true;
    Pressed = false;
    }
    
    
   
    public void FixedUpdate (){
    
    if(Pressed == true){
    
    	
    	
    	// The sign of DestinValue picks the direction; with DestinValue zero the value does not
    	// change while held.
    	if(DestinValue < 0){
    	
		 
		
    	value -= Time.deltaTime;
    	
    	if(value < DestinValue)
    		value = DestinValue;
    	
    	}
    	
    	
    	
    	if(DestinValue > 0){
    	
    	value += Time.deltaTime;
    	
    	if(value > DestinValue)
    		value = DestinValue;
    	
    	}
    	
    	
    	
    	InputController.SendMessage("SetHorizontalInput", value);
    	
    	}
    	
    	else if(RecentReleased == true){
    		
    		 // Rounded to hundredths, so 0.054 becomes 0.05, which is not above 0.05 and snaps to
    		 // zero.
    		 float decimalVal = Mathf.Round(value*100)/100;
    		
    	     if(decimalVal > 0.05f || decimalVal < -0.05f) {
    		
    		if(decimalVal> 0.05f){
    			value  -= Time.deltaTime; 
    		}
    		
    		if(decimalVal <-0.05f)  {
    			value  += Time.deltaTime; 
    		}
    		
    		
    		
    	     }
    		
    	     else {
    		value = 0;
    		
    		RecentReleased = false;
    		
    		
    		
    	
    	    }
    	    
    	     TheOtherArrow.SendMessage("SyncValue", value);
    	
    	InputController.SendMessage("SetHorizontalInput", value);
    
    	
    	}
    	
    	
    	
       
    }

    
    
    
}
