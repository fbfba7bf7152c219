// The engine's part, as Unity would play it: builds the bus level's scene (or a scene holding only a
// CarControl wheel), runs its frames with the input read from standard input, and prints what the screen shows.
// Each input line is "[N] token...": N frames (default 1) with those inputs; README.md lists the tokens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The first argument names the scene: "CarControl" builds only the steering wheel, and any other
// value, or none, builds the bus level.
var level = new Level (args.Length > 0 ? args[0] : "Bus");
// Reading stops at the end of input or once a frame asks for level 0; Play also drops the rest of
// its frames at that point.
for (string line; !level.Ended && (line = Console.ReadLine ()) != null;) {
	level.Play (line);
}
// The constructor cleared PlayerPrefs, so these show only what this run saved or set with pref
// tokens; a key never set reads 0.
Console.WriteLine ($"L1Completed {PlayerPrefs.GetInt ("L1Completed")} L2Completed {PlayerPrefs.GetInt ("L2Completed")}");

public class Level {
	public CanControlScript Bus;
	public CarControl Wheel;
	public int Frame;
	public bool Ended;
	readonly string scene;
	/// <summary>
	/// Scripts whose Start has run. A script joins only once it is live, so a passenger walk gets
	/// its Start in the first frame it is enabled; Load empties the set so a rebuilt scene starts
	/// over.
	/// </summary>
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour> ();

	public Level (string scene) {
		this.scene = scene;
		// GUI.Button flips mouse y against this height: a click at 200:240 tests the GUI point
		// 200:240, and one at 700:30 tests 700:450.
		Screen.width = 800;
		Screen.height = 480;
		// Time.deltaTime is this times timeScale, so ten frames make one second while unpaused,
		// and no time passes while timeScale is 0.
		Time.unscaledDeltaTime = 0.1f;
		Time.timeScale = 1f;
		// PlayerPrefs, like the scene lists and Input, is static and outlives a Level, so each new
		// Level wipes it.
		PlayerPrefs.DeleteAll ();
		// A fresh start: nothing is held in this frame or the one before it.
		Input.Hold (new KeyCode[0], false);
		Input.Hold (new KeyCode[0], false);
		Load (2);
	}

	static GameObject Obj (string name, GameObject parent = null, bool active = true) {
		var o = new GameObject (name);
		o.transform.parent = parent?.transform;
		o.SetActive (active);
		return o;
	}

	static Texture2D Tex (string name) => new Texture2D { name = name };

	void Load (int index) {
		// Scene backs Find and Live, so the old level's objects must go before the new ones are
		// made; Drawn and started are cleared for the same reason.
		GameObject.Scene.Clear ();
		started.Clear ();
		GUI.Drawn.Clear ();
		Application.loadedLevel = index;
		if (scene == "CarControl") {
			Wheel = Obj ("SteeringWheel").AddComponent<CarControl> ();
			Wheel.SteeringWheel = Tex ("SteeringWheel");
			Wheel.PivotT = Tex ("PivotT");
			return;
		}
		GameObject bus = Obj ("Bus");
		bus.AddComponent<Rigidbody> ();
		bus.AddComponent<AudioSource> ();
		Obj ("AdmobVNTISInterstitialObject").AddComponent<AdmobVNTIS_Interstitial> ();
		Bus = bus.AddComponent<CanControlScript> ();
		Bus.GoalTimer = 120f;
		Bus.TopSpeed = 40f;
		Bus.ReverseTopSpeed = -10f;
		Bus.SteerWheelSize = 256f;
		Bus.skin = new GUISkin { customStyles = Enumerable.Range (0, 12).Select (i => new GUIStyle { name = "style" + i }).ToArray () };
		Bus.CarCrash = new AudioClip { name = "CarCrash" };
		Bus.steeringWheelTexture = Tex ("steeringWheelTexture");
		Bus.BusonTop = Tex ("BusonTop");
		Bus.BusStopT = Tex ("BusStopT");
		Bus.GPBG = Tex ("GPBG");
		Bus.LCBG = Tex ("LCBG");
		Bus.GOBG = Tex ("GOBG");
		Bus.SpeedText = Obj ("SpeedText").AddComponent<Text> ();
		Bus.Crashtxt = Obj ("Crashtxt").AddComponent<Text> ();
		Bus.Timertxt = Obj ("Timertxt").AddComponent<Text> ();
		Bus.MainCam = Obj ("MainCam");
		Bus.PessengerCam = Obj ("PessengerCam", null, false);
		Bus.PessengerOutCam = Obj ("PessengerOutCam", null, false);
		Bus.Arrow = Obj ("Arrow");
		Bus.ArrowEnd = Obj ("ArrowEnd");
		Bus.Nav1 = Obj ("Nav1");
		Bus.Nav2 = Obj ("Nav2");
		Bus.Buttons = Obj ("Buttons");
		// HitTest reads pixelInset from the bottom left, so this button spans 700 to 780 across
		// and 20 to 100 up, and a point at 740:60 hits it.
		Bus.AccTexture = Button ("AccTexture", 700, 20, 80, 80);
		Bus.BrakeTexture = Button ("BrakeTexture", 600, 20, 80, 80);
		Bus.ReverseT = Button ("ReverseT", 500, 20, 80, 80);
		Bus.DoorT = Button ("DoorT", 380, 20, 80, 80);
		Bus.DoorCloseT = Button ("DoorCloseT", 380, 110, 80, 80);
		Bus.PauseT = Button ("PauseT", 730, 410, 60, 60);
		Bus.BusStop1 = Obj ("BusStop1");
		Bus.BusStop2 = Obj ("BusStop2");
		foreach (GameObject stop in new[] { Bus.BusStop1, Bus.BusStop2 }) {
			stop.AddComponent<Renderer> ().material.mainTexture = Bus.BusStopT;
		}
		Bus.FL = WheelOf (bus, "FL");
		Bus.FR = WheelOf (bus, "FR");
		Bus.RL = WheelOf (bus, "RL");
		Bus.RR = WheelOf (bus, "RR");
		Bus.FL_Transform = Bus.FL.transform;
		Bus.FR_Transform = Bus.FR.transform;
		Bus.RL_Transform = Bus.RL.transform;
		Bus.RR_Transform = Bus.RR.transform;
		// Each passenger stands 1, 2, 3 or 4 units from the door and walks there at 2 units a second.
		Transform door = Obj ("Door").transform;
		Bus.PessengersIn = Obj ("PessengersIn");
		Bus.PessengersOut = Obj ("PessengersOut");
		foreach (GameObject group in new[] { Bus.PessengersIn, Bus.PessengersOut }) {
			string[] names = { "Audience", "Audience 1", "Audience 2", "Audience 5" };
			for (int i = 0; i < names.Length; i++) {
				PatrolMecScript walk = Obj (names[i], group).AddComponent<PatrolMecScript> ();
				walk.enabled = false;
				// With 0.1 second frames a walk steps 0.2 units, so the passenger 1 unit out
				// arrives in 5 frames and the one 4 units out in 20, each then deactivating
				// itself.
				walk.transform.position = new Vector3 (i + 1f, 0f, 0f);
				walk.Target = door;
				walk.Speed = 2f;
			}
		}
		// Find matches on the end of the path and returns only active objects, so the group prefix
		// picks which Audience 5 is meant, and this lookup has to run while both groups are still
		// active.
		Bus.Pessengers = GameObject.Find ("PessengersIn/Audience 5");
		Bus.EndPessengers = GameObject.Find ("PessengersOut/Audience 5");
	}

	/// <summary>
	/// Buttons are made under Bus.Buttons, which must be set first; deactivating that object then
	/// hides every button through activeInHierarchy.
	/// </summary>
	GUITexture Button (string name, float x, float y, float width, float height) {
		GUITexture button = Obj (name, Bus.Buttons).AddComponent<GUITexture> ();
		button.pixelInset = new Rect (x, y, width, height);
		return button;
	}

	static WheelCollider WheelOf (GameObject bus, string name) {
		WheelCollider wheel = Obj (name, bus).AddComponent<WheelCollider> ();
		wheel.radius = 0.5f;
		return wheel;
	}

	static GameObject Tagged (string tag) {
		GameObject o = Obj (tag);
		o.tag = tag;
		o.AddComponent<Collider> ();
		return o;
	}

	static void Call (MonoBehaviour script, string method, params object[] args) {
		script.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (script, args);
	}

	// The enabled scripts of active objects, which are the ones the engine calls.
	static List<MonoBehaviour> Live () => GameObject.Scene.Where (o => o.activeInHierarchy)
		.SelectMany (o => o.GetComponents<MonoBehaviour> ()).Where (s => s.enabled).ToList ();

	// Plays one input line: N frames (default 1) with its tokens, then prints the state.
	public void Play (string line) {
		// An empty line gives no tokens and plays one frame with nothing held, which releases any
		// key, touch or mouse button of the line before.
		List<string> tokens = line.Split (' ', StringSplitOptions.RemoveEmptyEntries).ToList ();
		int frames = 1;
		// A leading number is the frame count; 0 or a negative count plays no frame but still
		// prints the state.
		if (tokens.Count > 0 && int.TryParse (tokens[0], out int count)) {
			frames = count;
			tokens.RemoveAt (0);
		}
		for (int i = 0; i < frames && !Ended; i++) {
			Step (tokens, i == 0);
		}
		if (!Ended) {
			Print ();
		}
	}

	void Step (List<string> tokens, bool first) {
		var touches = new List<Touch> ();
		var keys = new List<KeyCode> ();
		var events = new List<(string, object)> ();
		bool mouse = false;
		foreach (string[] p in tokens.Select (t => t.Split (':', '='))) {
			switch (p[0]) {
			case "touch":
				touches.Add (new Touch { fingerId = int.Parse (p[1]), phase = Enum.Parse<TouchPhase> (p[2]), position = new Vector2 (float.Parse (p[3]), float.Parse (p[4])) });
				break;
			case "mouse":
				mouse = true;
				// The button counts as held only in frames with a mouse token, so "2 mouse:540:60"
				// gives one press in its first frame, and a click needs a line without mouse
				// before it to press again.
				Input.mousePosition = new Vector2 (float.Parse (p[1]), float.Parse (p[2]));
				break;
			case "key":
				keys.Add (Enum.Parse<KeyCode> (p[1]));
				break;
			case "rpm":
				foreach (WheelCollider wheel in new[] { Bus.FL, Bus.FR, Bus.RL, Bus.RR }) {
					wheel.rpm = float.Parse (p[1]);
				}
				break;
			// pref and the collision tokens act on the line's first frame only, while touches,
			// keys, mouse and rpm repeat in each of its frames.
			case "pref" when first:
				PlayerPrefs.SetInt (p[1], int.Parse (p[2]));
				break;
			case "enter" when first:
				events.Add (("OnTriggerEnter", Tagged (p[1]).collider));
				break;
			case "exit" when first:
				events.Add (("OnTriggerExit", Tagged (p[1]).collider));
				break;
			case "hit" when first:
				events.Add (("OnCollisionEnter", new Collision { gameObject = Tagged (p[1]) }));
				break;
			}
		}
		Input.touches = touches.ToArray ();
		// Hold moves last frame's keys and button into the before sets, which is what makes
		// GetKeyDown and GetMouseButtonDown true only on the first frame of a hold.
		Input.Hold (keys, mouse);
		// Order within a frame: Start for newly live scripts, then the trigger and collision
		// events sent to Bus, then Update, then OnGUI. Live is rebuilt before each phase, so a
		// script enabled during Update already gets OnGUI this frame.
		foreach (MonoBehaviour script in Live ()) {
			if (started.Add (script)) {
				Call (script, "Start");
			}
		}
		foreach ((string method, object arg) in events) {
			Call (Bus, method, arg);
		}
		foreach (MonoBehaviour script in Live ()) {
			Call (script, "Update");
		}
		GUI.Drawn.Clear ();
		foreach (MonoBehaviour script in Live ()) {
			Call (script, "OnGUI");
		}
		Frame++;
		// A level asked for during the frame loads only after OnGUI, so every script finishes the
		// frame in the old scene.
		if (Application.levelToLoad is int next) {
			Application.levelToLoad = null;
			Console.WriteLine ("level load: " + next);
			Ended = next == 0;
			if (Ended) {
				Console.WriteLine ("level 0 is the main menu, which is not part of this code: the run ends");
			} else {
				Load (next);
			}
		}
	}

	static string Num (float f) => f.ToString ("0.##");

	void Print () {
		Console.WriteLine ($"frame {Frame}");
		Console.WriteLine ("drawn: " + string.Join (" ", GUI.Drawn.Select (d => d.name + "@" + Num (d.rotation))));
		if (Bus == null) {
			return;
		}
		Console.WriteLine ($"HUD: {Bus.SpeedText.text} | {Bus.Crashtxt.text} | {Bus.Timertxt.text}");
		GameObject[] shown = { Bus.MainCam, Bus.PessengerCam, Bus.PessengerOutCam, Bus.Arrow, Bus.ArrowEnd, Bus.Nav1, Bus.Nav2, Bus.PessengersIn, Bus.PessengersOut, Bus.Buttons };
		Console.WriteLine ("active: " + string.Join (" ", shown.Where (o => o.activeInHierarchy).Select (o => o.name)));
		GUITexture[] buttons = { Bus.AccTexture, Bus.BrakeTexture, Bus.ReverseT, Bus.DoorT, Bus.DoorCloseT, Bus.PauseT };
		Console.WriteLine ("enabled: " + string.Join (" ", buttons.Where (b => b.enabled).Select (b => b.name)));
		Console.WriteLine ($"stops: {Bus.BusStop1.renderer.material.mainTexture.name} {Bus.BusStop2.renderer.material.mainTexture.name}");
		Console.WriteLine ($"FL: motor {Num (Bus.FL.motorTorque)} brake {Num (Bus.FL.brakeTorque)} steer {Num (Bus.FL.steerAngle)} | Reverse {Bus.Reverse} | pitch {Num (Bus.audio.pitch)} mute {Bus.audio.mute} | timeScale {Num (Time.timeScale)}");
	}
}
