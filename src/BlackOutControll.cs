/*
 * Deactivates its own GameObject, and with it any children, when hide is called.
 */
using UnityEngine;
using System;



 

		
		
[Serializable]
    public class BlackOutControll : MonoBehaviour {
    
    
    
    	public void hide() {
    	gameObject.SetActive(false);
    	
    
    	}


}
