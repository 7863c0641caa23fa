/*
 * Per-level settings edited in the Inspector as an array on GamePlayController. They hold the task
 * flags that pick a level's mission, the objects and thresholds those tasks use, the fuel amount,
 * the player spawn pose, the opening objective text and the sell spot used by transport levels.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelInfo {
	public GameObject Crops;
	public bool doesCultivates;
	public float MinCropsToCultivate;
	
	public GameObject Field;
	public bool doesHull;
	public float MinHullTime;
	
	public bool dropWheatStorageHouse;//if Phase 1
	
	
	public GameObject EmptyCrops;
	public bool doesDrill;
	public float MinCropsToDrill;
	
	public bool animalsTransport; //if Phase 2
	
	
	public GameObject MudGreenCrops;
	public bool doesWater;
	public float MinCropsToWater;
	
	
	public GameObject GreenCrops;
	public bool doesSpray;
	public float MinCropsToSpray;
	
	public bool assetsTransport; //if Phase 3
	public bool cultivateAndStore; //if Phase 4
	
		
	public bool wheatTransport; //if Phase 5 
	public Transform playerPosition; 
	
	public float LevelFuel;
	public String LevelText;
	
	public Transform TransportPosition; 
}
