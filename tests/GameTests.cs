/*
 * Drives the game through the same Program.Load and Program.Run calls as the console, then checks
 * active objects, stored prefs, texts and captured console output. PlayerPrefs, Time.timeScale,
 * reachability and ad readiness are static and outlive a test, so the constructor resets them
 * before each test, and the assembly attribute turns off parallel runs. Play starts a scene and
 * runs commands, while Run keeps playing in whatever scene is loaded.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EVP;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene of the host and plays commands as the host does, then looks at what the player sees or what is stored.
public class GameTests
{
	/// <summary>
	/// xUnit builds a new class instance for each test, so each log holds the output of one test
	/// only.
	/// </summary>
	private readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("SelectedBus", 1);
		Time.timeScale = 1;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Advertisement.Initialize("test", true);
		// From here on, every Debug.Log, ad line and command echo lands in log.
		System.Console.SetOut(log);
	}

	private string Play(string scene, params string[] commands)
	{
		Program.Load(scene);
		return Run(commands);
	}

	private string Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
		// Returns everything logged since the test began, not just the lines from these commands.
		return log.ToString();
	}

	/// <summary>
	/// True only for an object active in the whole hierarchy, so a Lock under a hidden LevelImage
	/// counts as inactive.
	/// </summary>
	private static bool Active(string name) => GameObject.Find(name) != null;
	private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
	private int Ads() => Regex.Matches(log.ToString(), "Ad shown").Count;
	/// <summary>
	/// Element 1 of the first active bus's powerArray: 1000 as built, so 2000 means the boost
	/// doubled it.
	/// </summary>
	private static float Power() => Find<CarController>().engine.powerArray[1];

	[Fact]
	public void MenuStartShowsCashAndTheRateDialogEveryThirdStartUntilRated()
	{
		PlayerPrefs.SetInt("UserCash", 700);
		Play("MainMenu");
		Assert.Equal("700 Xp", Find<MainMenuScriptNew>().cashText.text);
		Assert.False(Active("RateUsDialog"));
		// There is no dialog on the first two starts; the third start shows it and hides the main
		// buttons.
		Play("MainMenu");
		Assert.False(Active("RateUsDialog"));
		Play("MainMenu");
		Assert.True(Active("RateUsDialog"));
		Assert.False(Active("MainMenuButtons"));
		// Once AlreadyRated is 1, the dialog stays hidden even with ShowRateDialog at 6.
		PlayerPrefs.SetInt("ShowRateDialog", 6);
		PlayerPrefs.SetInt("AlreadyRated", 1);
		Play("MainMenu");
		Assert.False(Active("RateUsDialog"));
	}

	[Fact]
	public void RateDialogLikeStoresTheRatingAndOpensTheStoreLaterCloses()
	{
		PlayerPrefs.SetInt("ShowRateDialog", 3);
		Assert.Contains("OpenURL market://details?id=com.example.offroadbusgame", Play("MainMenu", "MainMenuScriptNew.LikeButtonClicked"));
		Assert.Equal(1, PlayerPrefs.GetInt("AlreadyRated"));
		Assert.False(Active("RateUsDialog"));
		// Clears the rating so the Later path starts the same way; Later must leave AlreadyRated
		// at 0.
		PlayerPrefs.SetInt("AlreadyRated", 0);
		PlayerPrefs.SetInt("ShowRateDialog", 3);
		Play("MainMenu", "MainMenuScriptNew.LaterButtonClicked");
		Assert.False(Active("RateUsDialog"));
		Assert.True(Active("MainMenuButtons"));
		Assert.Equal(0, PlayerPrefs.GetInt("AlreadyRated"));
	}

	[Fact]
	public void SettingsDialogOpensAndOkClosesIt()
	{
		Play("MainMenu", "MainMenuScriptNew.SettingbuttonClicked");
		Assert.True(Active("SettingDialouge"));
		Assert.False(Active("MainMenuButtons"));
		Run("MainMenuScriptNew.SettingOkButtonClicked");
		Assert.False(Active("SettingDialouge"));
		Assert.True(Active("MainMenuButtons"));
	}

	[Fact]
	public void SocialButtonsOpenTheirAddresses()
	{
		string output = Play("MainMenu", "MainMenuScriptNew.FacebookButtonClicked", "MainMenuScriptNew.TwitterButtonClicked", "MainMenuScriptNew.MoreAppsButtonClicked");
		Assert.Contains("OpenURL https://web.facebook.com/exampledeveloperpage/", output);
		Assert.Contains("OpenURL https://twitter.com/ExampleDeveloperPage", output);
		Assert.Contains("OpenURL market://search?q=pub:Example Studio", output);
	}

	[Fact]
	public void ExitShowsAnAdAndTheDialogNoGoesBackYesQuits()
	{
		// The key is pressed and the frame that Run adds sees it; the exit path shows one ad and
		// the dialog.
		Play("MainMenu", "key Escape");
		Assert.Equal(1, Ads());
		Assert.True(Active("ExitDialog"));
		Run("MainMenuScriptNew.NoButtonClicked");
		Assert.False(Active("ExitDialog"));
		Assert.True(Active("MainMenuButtons"));
		Run("MainMenuScriptNew.QuitButtonClicked");
		Assert.Equal(2, Ads());
		Assert.True(Active("ExitDialog"));
		Run("MainMenuScriptNew.YesButtonClicked");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void MenuVideoShowsOnlyWhileAnAdIsReadyAndAddsCash()
	{
		// Offline, IsReady is false, so the video button hides; back online it shows again, and
		// the finished video adds 500 to cash that started at 0.
		Play("MainMenu", "offline");
		Assert.False(Active("VideoButton"));
		Run("online", "MainMenuScriptNew.VideoButtonClicked");
		Assert.True(Active("VideoButton"));
		Assert.Equal(500, PlayerPrefs.GetInt("UserCash"));
		Assert.Equal("500", Find<MainMenuScriptNew>().cashText.text);
	}

	[Fact]
	public void PlayShowsTheBusMenuAndZoomsIn()
	{
		// wait 1 is 10 frames, after which the view has gone from 80 to 60.
		Play("MainMenu", "MainMenuScriptNew.PlayButtonClicked", "wait 1");
		Assert.True(Active("BusMenuButtons"));
		Assert.False(Active("MainMenuButtons"));
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	[Fact]
	public void BusMenuBackZoomsOutAndABusIsStoredBeforeModeSelection()
	{
		// Back sets isback, which widens the view by 40 times 0.1, or 4 degrees a frame, until it
		// is capped at 80, the value read in Start.
		Play("MainMenu", "MainMenuScriptNew.PlayButtonClicked", "wait 1", "BusSelectionScriptNew.BackButtonClicked", "wait 1");
		Assert.True(Active("MainMenuButtons"));
		Assert.False(Active("BusMenuButtons"));
		Assert.Equal(80, Camera.main.fieldOfView);
		Run("BusSelectionScriptNew.BusButtonClicked 1");
		// Bus index 1 is stored one-based as 2.
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
		Assert.Equal("ModeSelection", Application.loadedLevelName);
	}

	[Fact]
	public void MenuBackgroundImagesTakeTurnsEverySixSeconds()
	{
		Play("MainMenu");
		foreach (string image in new[] { "img1", "img2", "img3", "img4", "img1" })
		{
			// Exactly one of the four images is active at each 6-second step, cycling from img1 to
			// img4 and back; each wait is 60 frames.
			Assert.Equal(new[] { image }, new[] { "img1", "img2", "img3", "img4" }.Where(Active));
			Run("wait 6");
		}
	}

	[Fact]
	public void IntroEndStartsTheCameraTurningAndRemovesTheIntro()
	{
		// endimage is called directly; after 10 frames the camera has turned about the vertical
		// axis through the bus, so x has moved off 0 while y stays 3.
		Play("MainMenu", "ImageScript.endimage", "wait 1");
		Assert.False(Active("IntroImage"));
		Assert.False(Active("loadingimg"));
		Assert.NotEqual(0, Camera.main.transform.position.x);
		Assert.Equal(3, Camera.main.transform.position.y, 3);
	}

	[Theory]
	[InlineData("ModeSelectionScript.StuntMode", 1, "LevelSelection")]
	[InlineData("ModeSelectionScript.ParkingMode", 2, "LevelSelection")]
	[InlineData("ModeSelectionScript.backbuttonclicked", 0, "MainMenu")]
	public void ModeChoiceStoresTheModeAndLoadsTheNextScene(string button, int mode, string scene)
	{
		Play("ModeSelection", button);
		Assert.Equal(mode, PlayerPrefs.GetInt("SelectedMode"));
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Fact]
	public void LevelChoiceLocksTheLevelsAboveTheUnlockedOnesAndShowsTheNewest()
	{
		PlayerPrefs.SetInt("totalLevels", 3);
		Play("LevelSelection");
		GameObject[] locks = Find<LevelSelectionScript>().locks;
		// With 3 levels unlocked, locks 1 to 3 are off and locks 4 to 10 are on, and the newest
		// level, 3, is shown and stored.
		for (int i = 0; i < 10; i++) Assert.Equal(i >= 3, locks[i].activeSelf);
		Assert.True(Active("LevelImage3"));
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLevel"));
		PlayerPrefs.SetInt("totalLevels", 10);
		PlayerPrefs.SetInt("CurrentLevel", 10);
		// After level 10 is completed with all 10 unlocked, no lock shows and the selection stays
		// at level 10.
		Play("Level1", "GameplayScript.ShowGameComplete");
		Play("LevelSelection");
		Assert.DoesNotContain(Find<LevelSelectionScript>().locks, l => l.activeSelf);
		Assert.True(Active("LevelImage10"));
		Assert.Equal(10, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void LevelButtonHidesPlayOnALockedLevelAndStoresTheLevel()
	{
		PlayerPrefs.SetInt("totalLevels", 3);
		// Button 5 is the sixth level, above the 3 unlocked, so play hides and CurrentLevel is
		// stored one-based as 6.
		Play("LevelSelection", "LevelSelectionScript.LevelButtonClicked 5");
		Assert.False(Active("playbutton"));
		Assert.True(Active("LevelImage6"));
		Assert.False(Active("LevelImage3"));
		Assert.Equal(6, PlayerPrefs.GetInt("CurrentLevel"));
		Run("LevelSelectionScript.LevelButtonClicked 1");
		Assert.True(Active("playbutton"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Fact]
	public void PlayingALevelShowsLoadingAndAnAdThenLoadsLevel1AndBackGoesHome()
	{
		// The loading image and one ad come at once; Level1 follows after wait 0.3, which is 3
		// frames.
		Play("LevelSelection", "LevelSelectionScript.playbuttonclicked");
		Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
		Assert.Equal(1, Ads());
		Run("wait 0.3");
		Assert.Equal("Level1", Application.loadedLevelName);
		Play("LevelSelection", "LevelSelectionScript.BackButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ScrollLevelChoiceStoresTheLevelAndAsksForEnvironmentSelection()
	{
		// Button 4 stores level 5; the scene it asks for is not registered, so loading logs an
		// error, LevelSelection stays, and Back can still run.
		string output = Play("LevelSelection", "LevelSelectionScriptScroll.LevelButtonClicked 4");
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.True(GameObject.Find("Loading").GetComponent<Image>().enabled);
		Assert.Contains("Scene 'Environment Selection' is not in the build", output);
		Run("LevelSelectionScriptScroll.BackButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1, false, true, false)]
	[InlineData(2, true, false, false)]
	[InlineData(3, false, false, true)]
	public void LevelStartShowsTheChosenBusLevelAndControls(int controls, bool buttons, bool steering, bool tilt)
	{
		PlayerPrefs.SetInt("Controls", controls);
		// Bus 2 is chosen, so Bus1 stays hidden and the camera follows Bus2; CurrentLevel 4 shows
		// Level4 and its number.
		PlayerPrefs.SetInt("SelectedBus", 2);
		PlayerPrefs.SetInt("CurrentLevel", 4);
		Play("Level1");
		Assert.Equal(buttons, Active("Left") && Active("Right"));
		Assert.Equal(steering, Active("Steering"));
		Assert.Equal(tilt, Find<CarController>().inputs.istilt);
		Assert.False(Active("Bus1"));
		Assert.Same(GameObject.Find("Bus2").transform, Find<VehicleCameraController>().target);
		Assert.True(Active("Level4"));
		Assert.Equal("4", Find<LevelManagerScript>().LevelText.text);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void ObjectiveOkStartsTheGameAndStuntModeRemovesTheObstaclesFailures(int mode, bool keepsFailures)
	{
		PlayerPrefs.SetInt("SelectedMode", mode);
		Play("Level1");
		// Time is stopped after the load so that the check below shows OK restoring it.
		Time.timeScale = 0;
		Run("ObjectiveDialogScript.OkButtonClicked");
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameplayScript.isGameStarted);
		Assert.False(Active("ObjectiveDialog"));
		Assert.All(Find<GameplayScript>().GameButtons, b => Assert.True(b.activeSelf));
		// Stunt mode (1) leaves no active StuntFailScript, while parking mode (2) keeps the
		// obstacles' failure checks.
		Assert.Equal(keepsFailures, Find<StuntFailScript>() != null);
	}

	[Fact]
	public void BoostDoublesThePowerFreeThenThroughAVideoOrAsksForTheInternet()
	{
		// The first boost doubles power and disables the boost button; after 21 seconds, or 210
		// frames, power is back to 1000 and the watch-video image shows.
		Play("Level1", "ObjectiveDialogScript.OkButtonClicked", "GameplayScript.watchvideotoboost");
		Assert.Equal(2000, Power());
		Assert.False(GameObject.Find("Boostimage").GetComponent<Button>().enabled);
		Run("wait 21");
		Assert.Equal(1000, Power());
		Assert.True(GameObject.Find("Boostimage").GetComponent<Button>().enabled);
		Assert.True(Active("watchvideoBoostImage"));
		// Offline, asking for the video opens the internet dialog and leaves power alone; once the
		// dialog is closed and the device is back online, the boost runs, and after it ends the
		// boost image hides.
		Run("offline", "GameplayScript.watchvideotoboost");
		Assert.True(Active("connectinternetdialouge"));
		Assert.Equal(1000, Power());
		Run("GameplayScript.connectinternetDialougeOK", "online", "GameplayScript.watchvideotoboost");
		Assert.False(Active("connectinternetdialouge"));
		Assert.Equal(2000, Power());
		Run("wait 21");
		Assert.Equal(1000, Power());
		Assert.False(Active("Boostimage"));
	}

	[Theory]
	[InlineData(2, 3)]
	[InlineData(1, 2)]
	public void LevelCompleteRewardsUnlocksTheNextLevelWhenNewestThenAnAdThenTheDialog(int level, int unlocked)
	{
		// Level 2 with 2 unlocked is the newest, so level 3 unlocks, while level 1 leaves
		// totalLevels at 2; the reward is 500 per level, so level 2 turns cash of 100 into 1100.
		PlayerPrefs.SetInt("CurrentLevel", level);
		PlayerPrefs.SetInt("totalLevels", 2);
		PlayerPrefs.SetInt("UserCash", 100);
		Play("Level1", "ObjectiveDialogScript.OkButtonClicked", "GameplayScript.ShowGameComplete");
		Assert.Equal(100 + 500 * level, PlayerPrefs.GetInt("UserCash"));
		Assert.Equal("" + 500 * level, Find<GameplayScript>().RewardText.text);
		Assert.Equal(unlocked, PlayerPrefs.GetInt("totalLevels"));
		Assert.True(Active("completeimg"));
		Assert.False(Active("Left"));
		// Two seconds after completion the image goes and one ad shows; the dialog follows two
		// seconds later.
		Run("wait 2");
		Assert.Equal(1, Ads());
		Assert.False(Active("completeimg"));
		Assert.False(Active("GameCompleteDialog"));
		Run("wait 2");
		Assert.True(Active("GameCompleteDialog"));
	}

	[Fact]
	public void HittingAnObstacleInParkingFailsTheLevelOnlyBeforeItEnds()
	{
		PlayerPrefs.SetInt("SelectedMode", 2);
		// Parking keeps the obstacles, so the command reaches an active StuntFailScript and fails
		// the level with its sound.
		Play("Level1", "ObjectiveDialogScript.OkButtonClicked", "StuntFailScript.OnCollisionEnter");
		Assert.True(Active("failimg"));
		Assert.True(GameObject.Find("LevelFailsound").GetComponent<AudioSource>().isPlaying);
		Run("wait 2");
		Assert.Equal(1, Ads());
		Assert.False(Active("failimg"));
		Run("wait 2");
		Assert.True(Active("GameFailDialog"));
		Play("Level1", "ObjectiveDialogScript.OkButtonClicked", "GameplayScript.ShowGameComplete", "StuntFailScript.OnCollisionEnter");
		Assert.False(Active("failimg"));
	}

	[Fact]
	public void GameplayPauseShowsTheDialogAndAlternatesTheAds()
	{
		// Pauses alternate between ad paths: the first logs the Unity ad call and shows an ad at
		// once, while the second logs the other call and its ad appears only after a second;
		// AdCallNo counts both calls.
		Play("Level1", "GameplayScript.pausebuttonclicked");
		Assert.True(Active("pausedialouge"));
		Assert.Equal(1, Ads());
		Assert.Contains("Call to unity ad", log.ToString());
		Run("GameplayScript.pausebuttonclicked");
		Assert.Contains("Call to chartboost ad", log.ToString());
		Assert.Equal(1, Ads());
		Run("wait 1");
		Assert.Equal(2, Ads());
		Assert.Equal(2, PlayerPrefs.GetInt("AdCallNo"));
	}

	[Fact]
	public void PauseMenuStopsTimeAndItsOptionsSetTheControls()
	{
		PlayerPrefs.SetInt("Controls", 3);
		// With Controls 3 the tilt tick shows on pause; each option then shows its own tick and
		// controls, hides the others, and stores 2, 1 or 3.
		Play("Level1", "PauseMenuScript.PauseButtonClicked");
		Assert.True(Active("TiltTick"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(Active("pausedialouge"));
		Run("PauseMenuScript.ButtonsOptionClicked");
		Assert.True(Active("buttonsTick") && Active("Left") && Active("Right"));
		Assert.False(Active("TiltTick") || Active("Steering"));
		Assert.Equal(2, PlayerPrefs.GetInt("Controls"));
		Run("PauseMenuScript.SteeringOptionClicked");
		Assert.True(Active("steeringTick") && Active("Steering"));
		Assert.False(Active("buttonsTick") || Active("Left"));
		Assert.Equal(1, PlayerPrefs.GetInt("Controls"));
		Run("PauseMenuScript.TiltOptionClicked");
		Assert.True(Active("TiltTick"));
		Assert.False(Active("steeringTick") || Active("Steering") || Active("Left"));
		Assert.Equal(3, PlayerPrefs.GetInt("Controls"));
		Run("PauseMenuScript.ResumeButtonClicked");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Active("pausedialouge"));
		GameplayScript game = Find<GameplayScript>();
		// Restart reloads Level1 and builds new objects, so the GameplayScript found afterwards is
		// a different instance.
		Run("PauseMenuScript.RestartButtonClicked");
		Assert.NotSame(game, Find<GameplayScript>());
		Assert.Equal("Level1", Application.loadedLevelName);
		Run("PauseMenuScript.HomeButtonClicked");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
