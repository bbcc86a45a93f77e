// The console host: does the part of the engine and the scenes for the game's scripts. It builds each
// scene's objects in code, wires the scripts' fields, runs the frames, and turns typed commands into the
// calls that a touch on a button, an animation event or an engine message would make.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	/// <summary>
	/// Game time per frame at timeScale 1; wait 1 runs 1 / 0.1 = 10 frames, and each other command
	/// adds one frame.
	/// </summary>
	const float FrameSeconds = 0.1f;
	static readonly string[] Keys = { "UserCash", "ShowRateDialog", "AlreadyRated", "SelectedBus", "SelectedMode", "totalLevels", "CurrentLevel", "Controls", "AdCallNo" };

	static Program()
	{
		// Registration order is the build order, so MainMenu is index 0 and Level1 is index 3 for
		// LoadLevel by number; the static constructor runs before Main or before a test's first
		// call to Load or Run.
		SceneManager.AddScene("MainMenu", MainMenu);
		SceneManager.AddScene("ModeSelection", ModeSelection);
		SceneManager.AddScene("LevelSelection", LevelSelection);
		SceneManager.AddScene("Level1", Level1);
	}

	public static void Main(string[] args)
	{
		Load("MainMenu");
		// Commands come from the file named by the first argument, otherwise from standard input;
		// the loop ends at end of input or once Application.Quit is called.
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while (!Application.quitRequested && (line = input.ReadLine()) != null) Run(line);
	}

	// Loads a scene and runs its first frame.
	public static void Load(string scene)
	{
		// LoadLevel only marks the scene as pending; the frame below destroys the old objects,
		// builds the new scene and runs its Awake, Start and Update.
		Application.LoadLevel(scene);
		Host.Frame(FrameSeconds);
	}

	// Runs one command, then one frame; "wait" runs frames for its seconds.
	public static void Run(string line)
	{
		// Runs of spaces count as one; a blank line or one starting with # returns before the echo
		// and runs no frame.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		switch (words[0])
		{
			case "key": Input.Press(Enum.Parse<KeyCode>(words[1])); break;
			case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
			case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "state": State(); break;
			case "wait":
				// The frame count is seconds / 0.1, rounded, with the seconds parsed in the
				// invariant culture: wait 0.3 gives 3 frames and wait 21 gives 210; it returns
				// without the extra frame.
				for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameSeconds); i > 0; i--) Host.Frame(FrameSeconds);
				return;
			default: Call(words); break;
		}
		Host.Frame(FrameSeconds);
	}

	// Script.Method [int] on the first active instance of the script.
	static void Call(string[] words)
	{
		string[] name = words[0].Split('.');
		Type type = typeof(GameplayScript).Assembly.GetType(name[0]);
		// The type must match exactly and the object must be active, so a script on a hidden
		// object or a subclass is not found and the command reports an error.
		MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType() == type);
		// Every extra word becomes an int argument, so LevelSelectionScript.LevelButtonClicked 5
		// passes 5.
		object[] args = words.Skip(1).Select(w => (object)int.Parse(w)).ToArray();
		if (name.Length != 2 || target == null || !Host.Send(target, name[1], args))
			Console.WriteLine("error: no active script or method " + words[0]);
	}

	static void State()
	{
		Camera camera = Camera.main;
		Console.WriteLine("scene " + Application.loadedLevelName + ", timeScale " + Time.timeScale
			+ (camera == null ? "" : ", camera fieldOfView " + camera.fieldOfView.ToString("0.0") + " at " + camera.transform.position));
		Console.WriteLine("prefs " + string.Join(", ", Keys.Select(k => k + "=" + PlayerPrefs.GetInt(k))));
		Console.WriteLine("active " + string.Join(", ", Object.FindObjectsOfType<Transform>().Select(t => t.name)));
		foreach (Text text in Object.FindObjectsOfType<Text>()) Console.WriteLine("text " + text.name + ": " + text.text);
	}

	/// <summary>
	/// A null parent leaves the object at the root; an inactive parent hides the child from Find
	/// and from frames even when the child is itself active.
	/// </summary>
	static GameObject Obj(string name, bool active = true, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		g.transform.SetParent(parent?.transform);
		return g;
	}

	static T Add<T>(string name, bool active = true) where T : Component, new() => Obj(name, active).AddComponent<T>();

	// Gives each unset GameObject or Text field of the script an object of the field's name;
	// the fields named in inactive start inactive, all of them for "*".
	static T Wire<T>(T script, params string[] inactive) where T : Component
	{
		// Only null public instance fields are filled, so fields assigned before Wire keep their
		// objects, and fields of other types are left alone. Each new object takes its field's
		// name, which is how scripts and tests find it with GameObject.Find.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.GetValue(script) == null))
		{
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, Obj(f.Name, !inactive.Contains(f.Name) && !inactive.Contains("*")));
			if (f.FieldType == typeof(Text)) f.SetValue(script, Add<Text>(f.Name));
		}
		return script;
	}

	static void Sounds(params string[] names)
	{
		foreach (string name in names) Add<AudioSource>(name);
	}

	static void MainMenu()
	{
		GameObject bus = Obj("ShowroomBus");
		Camera camera = Add<Camera>("Main Camera");
		camera.fieldOfView = 80;
		camera.transform.position = new Vector3(0, 3, -12);
		// Disabled, so the host neither starts nor updates it and the camera stays still until a
		// script enables it; after that it turns 10 degrees a second about the bus.
		CamRotateAround turn = camera.gameObject.AddComponent<CamRotateAround>();
		turn.enabled = false;
		turn.target = bus.transform;
		turn.speed = 10;
		// The bus menu buttons and settings dialog start hidden; BusMenu must come after this
		// Wire, which creates the button objects that BusMenu shares.
		MainMenuScriptNew menu = Wire(Add<MainMenuScriptNew>("MainMenu"), "BusMenuButtons", "SettingDialouge");
		BusSelectionScriptNew buses = Add<BusSelectionScriptNew>("BusMenu");
		buses.MainMenuButtons = menu.MainMenuButtons;
		buses.BusMenuButtons = menu.BusMenuButtons;
		Wire(Add<MainMenuAnimationScript>("Background"), "*");
		Wire(Add<ImageScript>("IntroImage"));
		Add<AdsCalling>("Ads");
		Sounds("buttonclick");
	}

	static void ModeSelection()
	{
		Add<ModeSelectionScript>("ModeSelection");
		Sounds("buttonclick");
	}

	static void LevelSelection()
	{
		LevelSelectionScript levels = Wire(Add<LevelSelectionScript>("LevelSelection"));
		levels.levelimages = new GameObject[10];
		levels.locks = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Ten hidden level images, each with a Lock child that is active itself but unseen
			// until its image shows.
			levels.levelimages[i] = Obj("LevelImage" + (i + 1), false);
			levels.locks[i] = Obj("Lock" + (i + 1), true, levels.levelimages[i]);
		}
		Add<Image>("Loading").enabled = false;
		Add<LevelSelectionScriptScroll>("LevelSelectionScroll");
		Add<AdsCalling>("Ads");
		Sounds("buttonclick");
	}

	static void Level1()
	{
		GameplayScript game = Add<GameplayScript>("Gameplay");
		// Order matters, because the pause menu takes indices 0, 1 and 7 below; all the buttons
		// start hidden.
		game.GameButtons = new[] { "Left", "Right", "Race", "Brake", "Reverse", "Horn", "Lights", "Steering" }.Select(n => Obj(n, false)).ToArray();
		game.vehicles = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			CarController car = Add<CarController>("Bus" + (i + 1), false);
			// The tests read element 1 as the bus's power: 1000 as built, 2000 while boosted.
			car.engine.powerArray = new float[] { 0, 1000, 0 };
			Obj("CameraPosition", true, car.gameObject);
			game.vehicles[i] = car.gameObject;
		}
		game.Boostimage = Add<Image>("Boostimage");
		game.Boostimage.gameObject.AddComponent<Button>();
		Wire(game, "*");
		Add<Camera>("Main Camera").gameObject.AddComponent<VehicleCameraController>();
		Wire(Add<ObjectiveDialogScript>("Objective"));
		PauseMenuScript pause = Add<PauseMenuScript>("PauseMenu");
		// Reads the dialog that Wire(game) made, so this must follow it; Wire(pause) then fills
		// only the fields still null.
		pause.PauseDialog = game.pausedialouge;
		pause.LeftButton = game.GameButtons[0];
		pause.RightButton = game.GameButtons[1];
		pause.Steering = game.GameButtons[7];
		Wire(pause);
		GameObject levels = Obj("Levels");
		for (int i = 1; i <= 10; i++)
			Obj("Obstacle", true, Obj("Level" + i, false, levels)).AddComponent<StuntFailScript>();
		Wire(Add<LevelManagerScript>("LevelManager"));
		Add<AdsCalling>("Ads");
		Sounds("buttonclick", "GPSound", "LevelCompleteSound", "LevelFailsound");
	}
}
