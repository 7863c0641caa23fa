// The host's scene data: builds MainMenu, LevelSelection and GamePlay in code, as the engine would
// load them from the scene files, and registers each builder for Application.LoadLevel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// The task of each of the 20 levels, a LevelInfo flag.
	static readonly string[] Tasks = {
		"doesHull", "dropWheatStorageHouse", "doesDrill", "animalsTransport", "doesCultivates",
		"assetsTransport", "doesWater", "cultivateAndStore", "wheatTransport", "doesHull",
		"doesDrill", "doesSpray", "dropWheatStorageHouse", "animalsTransport", "assetsTransport",
		"cultivateAndStore", "wheatTransport", "doesHull", "doesDrill", "doesSpray" };

	public static void Register()
	{
		// The keys must match the names given to Engine.LoadScene and Application.LoadLevel; a
		// builder runs again on each load, so each load makes fresh objects.
		Engine.Scenes["MainMenu"] = MainMenu;
		Engine.Scenes["LevelSelection"] = LevelSelection;
		Engine.Scenes["GamePlay"] = GamePlay;
	}

	static GameObject Make(string name, GameObject parent = null, string tag = null)
	{
		GameObject g = new GameObject(name);
		// Parenting lets Engine.Lookup reach a child by a path such as "Level3/Lock" and makes its
		// activeInHierarchy follow the parent.
		if (parent != null) g.transform.parent = parent.transform;
		if (tag != null) g.tag = tag;
		return g;
	}

	// What a trigger can meet: an object with a collider.
	static GameObject Solid(string name, string tag, GameObject parent = null)
	{
		GameObject g = Make(name, parent, tag);
		g.AddComponent<Collider>();
		return g;
	}

	/// <summary>
	/// Fills each public field left unset: one whose type is in refs gets that script; a GameObject,
	/// Transform or engine component gets a new object named after the field, under holder.
	/// </summary>
	static T Fill<T>(T target, GameObject holder, Dictionary<Type, object> refs)
	{
		foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			// Fields assigned before Fill keep their values, and value-type fields such as floats
			// and bools are never touched.
			if (f.GetValue(target) != null || t.IsValueType) continue;
			// The match is on the exact field type, so a field declared with a base type of a
			// script in refs is not filled from it.
			if (refs.ContainsKey(t)) f.SetValue(target, refs[t]);
			else if (t == typeof(GameObject)) f.SetValue(target, Make(f.Name, holder));
			else if (t == typeof(Transform)) f.SetValue(target, Make(f.Name, holder).transform);
			else if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly && !typeof(MonoBehaviour).IsAssignableFrom(t))
				f.SetValue(target, Make(f.Name, holder).AddComponent(t));
		}
		return target;
	}

	static T Script<T>(string name, Dictionary<Type, object> refs) where T : MonoBehaviour
	{
		GameObject g = Make(name);
		// AddComponent has already run the script's Awake, so Awake sees its fields unset; Start
		// runs later, at Settle, after Fill has filled them.
		return Fill(g.AddComponent<T>(), g, refs);
	}

	static Dictionary<Type, object> Sounds()
	{
		// Each scene gets its own SoundController, whose Awake runs inside AddComponent, so its
		// audio source exists before any Fill hands the controller on.
		return new Dictionary<Type, object> { { typeof(SoundController), Make("Sounds").AddComponent<SoundController>() } };
	}

	static void MainMenu()
	{
		Script<MainMenuUI>("MainMenu", Sounds());
	}

	static void LevelSelection()
	{
		GameObject g = Make("LevelSelection");
		SelectionUI selection = g.AddComponent<SelectionUI>();
		// One level object per task, 20 in all, each with Button and Lock children under it.
		selection.Levels = new GameObject[Tasks.Length];
		for (int i = 0; i < Tasks.Length; i++)
		{
			selection.Levels[i] = Make("Level" + i, g);
			Make("Button", selection.Levels[i]);
			Make("Lock", selection.Levels[i]);
		}
		Fill(selection, g, Sounds());
	}

	// The first clip is the default one.
	static Animation Clips(GameObject g, params string[] names)
	{
		Animation animation = g.AddComponent<Animation>();
		foreach (string name in names)
		{
			// Every clip lasts 0.5 s of game time, so after "wait 0.5" a played clip no longer
			// counts as playing.
			AnimationClip clip = new AnimationClip { name = name, length = 0.5f };
			animation.AddClip(clip, name);
			if (animation.clip == null) animation.clip = clip;
		}
		return animation;
	}

	static void GamePlay()
	{
		Dictionary<Type, object> refs = Sounds();
		GameObject g = Make("GamePlay");
		GamePlayController gp = g.AddComponent<GamePlayController>();
		// The controller goes into refs before any script that points to it is filled.
		refs[typeof(GamePlayController)] = gp;
		refs[typeof(Skidmarks)] = Make("Skidmarks").AddComponent<Skidmarks>();
		gp.TractorTralli = Solid("TractorTralli", "TractorTralli");
		gp.Threshor = Make("Threshor");
		gp.Tractor = Make("Tractor");
		CarMain vehicles = Script<CarMain>("Vehicles", refs);
		// The order fixes the indices: trolley 0, thresher 1, tractor 2; each CarController is
		// filled from refs and so gets the shared Skidmarks.
		vehicles.Cars = new[] { gp.TractorTralli, gp.Threshor, gp.Tractor }.Select(v => Fill(v.AddComponent<CarController>(), v, refs)).ToArray();
		// CarMain is added to refs only after its own Fill, so every fill from here on gets this
		// instance.
		refs[typeof(CarMain)] = vehicles;
		refs[typeof(CropCutter)] = Fill(gp.Threshor.AddComponent<CropCutter>(), gp.Threshor, refs);

		gp.MapPoints = Enumerable.Range(0, 14).Select(i => Make("MapPoint" + i, g)).ToArray();
		gp.CropMaterials = new[] { new Material { name = "Crop0" }, new Material { name = "Crop1" } };
		gp.WheatTexture = new Texture { name = "Wheat" };
		gp.RiceTexture = new Texture { name = "Rice" };
		gp.Levels = new LevelInfo[Tasks.Length];
		for (int i = 0; i < Tasks.Length; i++)
		{
			LevelInfo level = Fill(new LevelInfo(), Make("Level" + i, g), refs);
			// Sets the LevelInfo flag named by the task to true, so level 0 gets doesHull; a name
			// that is not a field of LevelInfo makes GetField return null and the call throw.
			typeof(LevelInfo).GetField(Tasks[i]).SetValue(level, true);
			level.LevelText = "Level " + (i + 1);
			level.LevelFuel = 1;
			level.MinHullTime = 20;
			level.MinCropsToDrill = 5;
			gp.Levels[i] = level;
		}
		// This Fill gives the controller's unset object fields new holders, which the next three
		// lines need: they add scripts to AnimalsPickPlace, AssetsPickPlace and BlackOut.
		Fill(gp, g, refs);
		Fill(gp.AnimalsPickPlace.AddComponent<AnimalsController>(), gp.AnimalsPickPlace, refs);
		Fill(gp.AssetsPickPlace.AddComponent<AssetsController>(), gp.AssetsPickPlace, refs);
		gp.BlackOut.AddComponent<BlackOutControll>();

		// The implements: each holds its own trigger; the attachers and connectors ride on the tractor.
		GameObject machines = Make("Machines");
		GameObject drill = Solid("DrillMachine", "Untagged", machines);
		drill.AddComponent<Rigidbody>();
		DrillMachineController drillController = drill.AddComponent<DrillMachineController>();
		drillController.DrillMachine = drill;
		drillController.Machines = machines;
		drillController.DrillAttacher = Make("DrillAttacher", gp.Tractor);
		drillController.DrillConnector = Make("DrillConnector", drillController.DrillAttacher);
		Clips(drillController.DrillAttacher, "DrillUpAnim", "DrillDownAnim");
		// Fill returns the controller, so the statusBar holder it just made can take an Image.
		Fill(drillController, drill, refs).statusBar.AddComponent<Image>();

		GameObject plough = Solid("HullMachine", "Cultivator", machines);
		plough.AddComponent<Rigidbody>();
		HullMachineController hullController = plough.AddComponent<HullMachineController>();
		// Cultivate sits on the same object as HullMachineController because its isCultivating
		// reads that controller through GetComponent.
		plough.AddComponent<Cultivate>();
		hullController.HullMachine = plough;
		hullController.Machines = machines;
		hullController.HullAttacher = Make("HullAttacher", gp.Tractor);
		hullController.HullConnector = Make("HullConnector", hullController.HullAttacher);
		Clips(hullController.HullAttacher, "HullUpAnim", "HullDownAnim");
		Fill(hullController, plough, refs);

		PipeController pipe = Make("Pipe", gp.Threshor).AddComponent<PipeController>();
		pipe.totalWheat = 20;
		Fill(pipe, pipe.gameObject, refs).TralliWheat.AddComponent<MeshRenderer>();
		// Fuel is set after Awake and Fill have run, but before Start.
		Script<FuelConsumption>("Fuel", refs).Fuel = 1;
		GPHelpController help = Script<GPHelpController>("GPHelp", refs);
		// HelpMenu is a holder that Fill has just made, so the clips go onto that new object.
		Clips(help.HelpMenu, "DialogAnimShow", "DialogAnimHide");
		Script<HelpController>("Help", refs);

		ArrowControl left = Script<ArrowControl>("LeftArrow", refs), right = Script<ArrowControl>("RightArrow", refs);
		left.DestinValue = -1;
		right.DestinValue = 1;
		// Both arrows send to the object that carries CarMain and differ only in DestinValue; each
		// points at the other.
		left.InputController = right.InputController = vehicles.gameObject;
		left.TheOtherArrow = right.gameObject;
		right.TheOtherArrow = left.gameObject;

		Solid("TAttacher", "TAttacher", gp.Tractor);
		Solid("TralliBody", "tralliBody", gp.TractorTralli);
		Solid("Soil", "rawMaterial");
		// Twelve drill crops, each with a "Crop" child that starts inactive.
		for (int i = 0; i < 12; i++) Make("Crop", Solid("DrillCrop" + i, "DrillCrop")).SetActive(false);
		// The kept AdInitializer survives scene loads, so a second GamePlay load finds it and does
		// not add another.
		if (!GameObject.Find("AdInitializer")) Make("AdInitializer").AddComponent<AdInitializer>();
	}
}
