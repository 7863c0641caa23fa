/*
 * Drives the game's scenes through scripted text commands and checks saved preferences, active
 * objects, texts and transforms. Each test loads a scene with Load or Play, passes commands such
 * as click, type, stay, enter, exit and wait to Program.Execute through Do, and then reads results
 * through helpers that look objects up by name or slash-separated path. PlayerPrefs,
 * Time.timeScale, Console.Out and the current scene are shared across the whole process. So the
 * constructor resets the first two before each test, and the assembly attribute makes tests run
 * one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes with the example's own commands and checks what the player sees.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Runs once, before any test instance exists, so Scenes.Register is called before the first
	/// Engine.LoadScene.
	/// </summary>
	static GameTests() { Scenes.Register(); }

	/// <summary>
	/// xUnit creates a fresh instance for every test, so this reset runs before each one.
	/// </summary>
	public GameTests()
	{
		// Clears the saved name, sound choice, LevelNo and lockFrom so progress from an earlier
		// test, such as a level unlocked by completing it, does not leak into the next.
		PlayerPrefs.DeleteAll();
		// A test that ends while paused would otherwise leave the next test starting with scaled
		// time stopped.
		Time.timeScale = 1;
	}

	static void Load(string scene)
	{
		Engine.LoadScene(scene);
		// Settle is called right after the load, before any command or assertion touches the new
		// scene.
		Engine.Settle();
	}

	/// <summary>
	/// Commands run in the order given. An exception from one stops the rest and reaches the test,
	/// which the sowing test relies on with Assert.Throws.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Execute(command);
	}

	// Opens the levels up to this one and picks it on the level selection screen.
	static void Play(int level)
	{
		// A level equal to lockFrom is open and the next one is locked, as the locked-levels test
		// shows. This call overwrites saved progress, so Play(0) after completing level 0 sets
		// lockFrom back from 1 to 0.
		PlayerPrefs.SetInt("lockFrom", level);
		Load("LevelSelection");
		Do("click LevelSelection LevelBPressed " + level);
	}

	static GameObject Obj(string path) { return Engine.Lookup(path); }

	/// <summary>
	/// activeInHierarchy makes an object count as off when it or any of its parents is inactive.
	/// </summary>
	static bool On(string path) { return Obj(path).activeInHierarchy; }

	static string Text(string path) { return Obj(path).GetComponent<Text>().text; }

	/// <summary>
	/// Status bars show progress through their x scale, for example 0.8 after four drilled crops in
	/// the sowing test.
	/// </summary>
	static float ScaleX(string path) { return Obj(path).transform.localScale.x; }

	static string Objective() { return Text("ObjectiveText"); }

	// How often the ad stand-in is asked for the game complete screen while the commands run.
	static int CompleteScreens(params string[] commands)
	{
		// The previous writer is kept and restored in finally, so a failing command cannot leave
		// the console redirected for later tests.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Do(commands); } finally { Console.SetOut(console); }
		// Counts occurrences of the literal message in everything written during the commands. For
		// example, it returns 1 when a pause and resume in between do not trigger a second
		// request.
		return Regex.Matches(output.ToString(), "ad: game complete screen").Count;
	}

	[Fact]
	public void FirstLaunchOpensTheNamePromptWithSoundOn()
	{
		Load("MainMenu");
		Assert.True(On("EnterNameFullScreen"));
		Assert.True(On("NameField"));
		// The default name is stored on first launch even though nothing has been typed.
		Assert.Equal("Player", PlayerPrefs.GetString("UserName"));
		Assert.True(Obj("aListener").GetComponent<AudioListener>().enabled);
		Assert.True(On("SOn"));
		Assert.False(On("SOff"));
	}

	[Fact]
	public void TypedNameIsGreetedSavedAndShownInGamePlay()
	{
		Load("MainMenu");
		Do("type InputTextFullScreen Ann", "click MainMenu FullScreenNameController");
		Assert.False(On("EnterNameFullScreen"));
		// The doubled space between the greeting and the name is part of the expected text.
		Assert.Equal("Hello  Ann", Text("HelloNameText"));
		Assert.Equal("Ann", PlayerPrefs.GetString("UserName"));
		Do("type InputText Bob", "click MainMenu NameController");
		Assert.Equal("Bob", PlayerPrefs.GetString("UserName"));
		// Reloading shows that the name came back from PlayerPrefs and that the prompt stays
		// hidden once a name is saved.
		Load("MainMenu");
		Assert.Equal("Hello  Bob", Text("HelloNameText"));
		Assert.False(On("NameField"));
		Play(0);
		Assert.Equal("Bob", Obj("UserNameText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void SoundSwitchedOffIsSavedAndMutesTheNextScene()
	{
		Load("MainMenu");
		Do("type soundToggle off", "click MainMenu SoundToggleClick");
		// A value of 1 is what the sound toggle stores when it is switched off.
		Assert.Equal(1, PlayerPrefs.GetInt("GameSounds"));
		Assert.True(On("SOff"));
		Do("click MainMenu PlayClick");
		Assert.False(Obj("aListener").GetComponent<AudioListener>().enabled);
	}

	[Fact]
	public void SettingsOpenAndCloseAndPlayLoadsLevelSelection()
	{
		Load("MainMenu");
		Do("click MainMenu SettingClick");
		Assert.True(On("Setting"));
		Do("click MainMenu BackClick");
		Assert.False(On("Setting"));
		// Play still leaves the menu while the settings panel is open.
		Do("click MainMenu SettingClick", "click MainMenu PlayClick");
		Assert.Equal("LevelSelection", Engine.SceneName);
	}

	[Fact]
	public void LockedLevelsCannotBePlayedAndOpenOnesLoad()
	{
		PlayerPrefs.SetInt("lockFrom", 2);
		Load("LevelSelection");
		Assert.False(On("Level2/Lock"));
		Assert.True(On("Level3/Lock"));
		// Clicking locked level 3 leaves the scene unchanged.
		Do("click LevelSelection LevelBPressed 3");
		Assert.Equal("LevelSelection", Engine.SceneName);
		Do("click LevelSelection LevelBPressed 2");
		Assert.Equal("GamePlay", Engine.SceneName);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelNo"));
		Assert.Equal("Go and Drive Tractor", Objective());
	}

	[Fact]
	public void GamePlaySetsUpTheSelectedLevel()
	{
		Play(0);
		Assert.True(On("Level0/Field"));
		Assert.False(On("Level1/Field"));
		Assert.True(On("MapPoint3"));
		Assert.Equal("Wheat", Obj("GamePlay").GetComponent<GamePlayController>().CropMaterials[0].mainTexture.name);
		Play(12);
		Assert.Equal("Go and Drive Tractor Trolly", Objective());
		Assert.True(On("MapPoint6"));
		Assert.True(On("ShadePositionForWheat"));
		Assert.False(On("AnimalsPickPlace"));
		Assert.Equal("Rice", Obj("GamePlay").GetComponent<GamePlayController>().CropMaterials[1].mainTexture.name);
	}

	[Fact]
	public void TakingVehiclesSetsObjectivesAndGettingOutStopsTheVehicle()
	{
		Play(0);
		// In these tests, vehicle index 2 is the Tractor and index 0 is the TractorTralli.
		Do("click GamePlay SelectingVehicle 2");
		Assert.Equal("Attach Blade with Tractor", Objective());
		Assert.False(On("MapPoint3"));
		Assert.True(On("MapPoint4"));
		Do("click Vehicles SetVerticalInput 1", "wait 1", "click GamePlay DisSelectingVehicle", "wait 1");
		// The position is recorded one second after getting out, and one more second must not
		// change it.
		float parked = Obj("Tractor").transform.position.z;
		Do("wait 1");
		Assert.Equal(parked, Obj("Tractor").transform.position.z);
		Do("click GamePlay SelectingVehicle 0", "click Vehicles SetVerticalInput 1", "wait 1");
		Assert.True(Obj("TractorTralli").transform.position.z > 1);
	}

	[Fact]
	public void PloughingLevelZeroCompletesAndUnlocksTheNext()
	{
		Play(0);
		Do("click GamePlay SelectingVehicle 2", "stay HullMachine TAttacher");
		Assert.True(On("hullAttachBtn"));
		Assert.True(On("statusBarControll"));
		Do("click HullMachine HullAttachBtnClick");
		Assert.Equal("Now Plow Your Field", Objective());
		Assert.True(On("MapPoint5"));
		Do("wait 1", "click HullMachine HullUpDownClick", "wait 1", "click Vehicles SetVerticalInput 1", "wait 2");
		// After two seconds of ploughing the bar is partly filled. Two more seconds complete the
		// level.
		Assert.InRange(ScaleX("HullMachine/statusBar"), 0.2f, 0.9f);
		Do("wait 2");
		Assert.Equal("Congratulations . . . Level Upgraded ", Objective());
		// Pausing and resuming between the two waits must not request the complete screen a second
		// time.
		Assert.Equal(1, CompleteScreens("wait 3", "click GamePlay PausedClick", "click GamePlay ResumedClick", "wait 3"));
		Assert.True(On("GameCompleteController"));
		// Completing level 0 moves lockFrom from 0 to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("lockFrom"));
	}

	[Fact]
	public void SowingLevelTwoCompletesOnTheLastCrop()
	{
		Play(2);
		Do("click GamePlay SelectingVehicle 2", "stay DrillMachine TAttacher", "click DrillMachine DrillAttachBtnClick");
		Assert.Equal("Now Start Sowing Your Field", Objective());
		Do("stay DrillMachine DrillCrop0");
		// The first crop stays unplanted while the drill has not yet been lowered.
		Assert.False(On("DrillCrop0/Crop"));
		Do("wait 1", "click DrillMachine DrillUpDownClick");
		for (int i = 0; i < 4; i++) Do("stay DrillMachine DrillCrop" + i);
		Assert.True(On("DrillCrop0/Crop"));
		Assert.Equal(0.8f, ScaleX("DrillMachine/statusBar"), 3);
		// Staying again on a crop that is already drilled throws out of Do and leaves the
		// objective unchanged.
		Assert.Throws<System.Exception>(() => Do("stay DrillMachine DrillCrop0"));
		Assert.Equal("Now Start Sowing Your Field", Objective());
		Do("stay DrillMachine DrillCrop4");
		Assert.Equal("Congratulations . . . Level Upgraded ", Objective());
		// A further crop after completion adds no second complete screen.
		Assert.Equal(1, CompleteScreens("stay DrillMachine DrillCrop5", "wait 3"));
		Assert.True(On("GameCompleteController"));
	}

	[Fact]
	public void ParkingAtAnimalAndHaySpotsLoadsTheTrolley()
	{
		Play(3);
		Do("click GamePlay SelectingVehicle 0");
		Assert.Equal("Find Red Spot and Load Animals in Trolly", Objective());
		Do("enter AnimalsPickPlace TractorTralli", "wait 2");
		Assert.True(On("parking"));
		Do("wait 4");
		Assert.False(On("AnimalsPickPlace"));
		Assert.True(On("BlackOut"));
		Assert.True(On("truckAnimals"));
		Assert.True(On("SellCityPlace"));
		Assert.True(On("MapPoint11"));
		Assert.Equal("Sell Your Animals to the City Market", Objective());
		// Play reloads through level selection, so the hay level starts from a fresh scene.
		Play(5);
		Do("enter AssetsPickPlace TractorTralli", "wait 6");
		Assert.True(On("truckAssets"));
		Assert.True(On("SellCityPlace"));
		Assert.Equal("Sell Your Hay Stock to the City Market", Objective());
	}

	[Fact]
	public void LeavingTheParkingSpotEarlyResetsItsBar()
	{
		Play(3);
		// Leaving after two seconds comes before loading finishes, so the five-second wait loads
		// nothing.
		Do("enter AnimalsPickPlace TractorTralli", "wait 2", "exit AnimalsPickPlace TractorTralli");
		Assert.False(On("parking"));
		Do("wait 5");
		Assert.False(On("truckAnimals"));
		Do("enter AnimalsPickPlace TractorTralli", "wait 1");
		// On re-entry the bar starts again from near zero: after one second it lies between 0.1
		// and 0.3.
		Assert.InRange(ScaleX("stopImageObj"), 0.1f, 0.3f);
	}

	[Fact]
	public void HarvestPipeFillsTheTrolleyAndRevealsTheStoreHouse()
	{
		Play(1);
		Do("click GamePlay SelectingVehicle 0");
		Assert.Equal("Find Red Spot and Fill Your Trolly with Wheat", Objective());
		Do("enter Pipe TralliBody", "wait 1.5");
		Assert.True(On("WheatStorePlace"));
		Assert.True(On("MapPoint8"));
		Assert.Equal("Store Your Wheat Trolly in Wheat Store House ", Objective());
		Do("wait 3");
		Assert.Equal(1, ScaleX("TralliWheatStatus"));
		Assert.Equal(1, Obj("TralliWheat").transform.localScale.y);
		Assert.False(On("Particlup"));
	}

	[Fact]
	public void TrolleyIsLoadedOnlyWhileThePipeIsOut()
	{
		Play(7);
		Do("click GamePlay SelectingVehicle 1");
		Assert.True(On("HarvestMenu"));
		// Before PipeClick, two seconds of contact load nothing.
		Do("enter Pipe TralliBody", "wait 2", "exit Pipe TralliBody");
		Assert.False(On("TralliWheatStatus"));
		// After PipeClick, contact of only 0.2 seconds is still too short to start loading.
		Do("click Threshor PipeClick", "enter Pipe TralliBody", "wait 0.2", "exit Pipe TralliBody", "wait 1");
		Assert.False(On("Particlup"));
		Assert.False(On("TralliWheatStatus"));
		Do("enter Pipe TralliBody", "wait 2");
		Assert.True(On("TralliWheatStatus"));
		Assert.True(On("WheatStorePlace"));
	}

	[Fact]
	public void GameOverAndHeavyUseShowTheirScreens()
	{
		Play(0);
		Do("click GamePlay GameOver", "wait 2");
		Assert.True(On("GameOverController"));
		Assert.False(On("GameCompleteController"));
		// A game over leaves lockFrom at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("lockFrom"));
		Play(0);
		// Under heavy consumption the fuel lasts longer than 10 seconds but runs out within 25.
		Do("click Fuel StartHeavyComsumption", "wait 10");
		Assert.False(On("OutOfFuelController"));
		Do("wait 15");
		Assert.True(On("OutOfFuelController"));
		Assert.Equal("0", Text("FuelText"));
	}

	[Fact]
	public void SteeringArrowsTurnTheDrivenVehicle()
	{
		Play(0);
		Do("click GamePlay SelectingVehicle 2", "click Vehicles SetVerticalInput 1", "click LeftArrow ButtonPressed", "wait 1");
		Assert.Equal(-1, Obj("LeftArrow").GetComponent<ArrowControl>().value, 3);
		Assert.True(Obj("Tractor").transform.forward.x < -0.1f);
		Do("click LeftArrow ButtonReleased", "wait 2");
		// Releasing the arrow sets the vehicle's horizontal input back to zero.
		Assert.Equal(0, Obj("Tractor").GetComponent<CarController>().HorizontalInput);
		Assert.Equal(0, Obj("RightArrow").GetComponent<ArrowControl>().value);
	}

	[Fact]
	public void PauseResumeRestartNextAndHome()
	{
		Play(0);
		Do("click GamePlay PausedClick");
		Assert.True(On("PausedController"));
		// The check allows a value near zero rather than exactly 0.
		Assert.True(Time.timeScale < 0.01f);
		Do("click GamePlay ResumedClick");
		Assert.False(On("PausedController"));
		Assert.Equal(1, Time.timeScale);
		GameObject before = Obj("GamePlay");
		Do("click GamePlay RestartClick");
		// Restart reloads the scene, so the lookup returns a new GamePlay object.
		Assert.NotSame(before, Obj("GamePlay"));
		Do("click GamePlay NextClick");
		// Next from level 0 stores level 1.
		Assert.Equal(1, PlayerPrefs.GetInt("LevelNo"));
		Assert.Equal("Go and Drive Tractor Trolly", Objective());
		Do("click GamePlay HomeClick");
		Assert.Equal("LevelSelection", Engine.SceneName);
	}

	[Fact]
	public void LastLevelUnlocksNothingAndNextStaysOnIt()
	{
		Play(19);
		Do("click GamePlay FinalGameComplete");
		Assert.True(On("GameCompleteController"));
		// Completing the last level, 19, leaves lockFrom at 19 instead of raising it.
		Assert.Equal(19, PlayerPrefs.GetInt("lockFrom"));
		Do("click GamePlay NextClick");
		Assert.Equal(19, PlayerPrefs.GetInt("LevelNo"));
	}

	[Fact]
	public void HelpPanelShowsAtStartAndHidesOnItsButton()
	{
		Play(0);
		Assert.True(On("HelpMenu"));
		Assert.True(On("CloseBtn"));
		Assert.False(On("HelpBtn"));
		Assert.False(On("RaceHelp"));
		Do("wait 1", "click GPHelp HelpClick", "wait 1");
		Assert.False(On("HelpMenu"));
		Assert.True(On("HelpBtn"));
		// RaceHelp is switched on directly, because nothing in this test opens it.
		Obj("RaceHelp").SetActive(true);
		Do("click Help RaceButton", "click BlackOut hide");
		Assert.False(On("RaceHelp"));
		Assert.False(On("BlackOut"));
	}

	[Fact]
	public void BrakingOnTheMoveLeavesSkidMarks()
	{
		Play(0);
		Do("click GamePlay SelectingVehicle 2", "click Vehicles SetVerticalInput 1", "wait 2");
		Assert.Empty(Obj("Skidmarks").GetComponent<MeshFilter>().mesh.triangles);
		Do("click Vehicles SetVerticalInput -1", "wait 3");
		// More than six triangle indices means at least three triangles were added once the input
		// was reversed.
		Assert.True(Obj("Skidmarks").GetComponent<MeshFilter>().mesh.triangles.Length > 6);
	}
}
