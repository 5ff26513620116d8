// Does the Unity player's part: the scene list, the scenes built in code with blank placeholder art and the
// inspector values, the frame loop driven by typed commands, and the PlayerPrefs file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game scripts from a console: start and build give the Engine its scenes, and Main turns
/// typed commands into input, physics messages and frames, printing what each frame drew.
/// </summary>
public static class example {

	// The build order: Application.LoadLevel takes these names or their index.
	public static string[] levels = { "MainMenu", "main_menu2", "location_selection", "car_selection", "level", "level2" };

	/// <summary>
	/// Engine.levels and build_scene must be set before load, which indexes the first and calls the
	/// second; the frame after it fills GUI.drawn with the first screen. A name not in levels gives
	/// index -1, and load throws on levels[-1].
	/// </summary>
	public static void start (string scene) {
		Engine.levels = levels;
		Engine.build_scene = build;
		Engine.load (Array.IndexOf (levels, scene));
		Engine.frame ();
	}

	// Blank placeholder art: a texture that only has a name.
	static Texture2D tex (string name) {
		return new Texture2D (1, 1) { name = name };
	}

	/// <summary>
	/// skin(7) holds styles custom0 to custom6; skin(5) holds custom0 to custom4.
	/// </summary>
	static GUISkin skin (int styles) {
		return new GUISkin { customStyles = Enumerable.Range (0, styles).Select (i => new GUIStyle { name = "custom" + i }).ToArray () };
	}

	/// <summary>
	/// Engine.load calls this after clearing the object list, so the objects made here are the
	/// whole scene; every scene gets the object tagged Analytics and the GoogleMobileAdsObj object.
	/// </summary>
	static void build (string scene) {
		new GameObject ("GAv3") { tag = "Analytics" }.AddComponent<GoogleAnalyticsV3> ();
		new GameObject ("GoogleMobileAdsObj").AddComponent<ads_manager> ();

		if(scene == "MainMenu" || scene == "main_menu2")
			new GameObject ("main_menu").AddComponent<main_menu> ();

		if(scene == "location_selection")
			new GameObject ("location_selection").AddComponent<location_selection> ();

		if(scene == "car_selection"){
			car_selection shop = new GameObject ("car_selection").AddComponent<car_selection> ();
			shop.skin = skin (7);
			// Prices for cars 0 to 6; car 3, at 50, is the first that costs cash.
			shop.car_prices = new int[] { 0, 0, 0, 50, 100, 200, 400 };
			shop.car_settings = Enumerable.Range (0, 7).Select (i => tex ("car" + i + "_settings")).ToArray ();
			shop.title = tex ("shop_title");
			shop.titleR = new Rect (340, 20, 600, 100);
			shop.car_settingsR = new Rect (340, 140, 600, 400);
			shop.prev_btn = new GUIStyle { name = "prev" };
			shop.prev_btnR = new Rect (180, 290, 120, 120);
			shop.next_btn = new GUIStyle { name = "next" };
			shop.next_btnR = new Rect (980, 290, 120, 120);
			shop.money_label = tex ("money_label");
			shop.money_labelR = new Rect (980, 20, 260, 80);
			shop.cash_label_textR = new Rect (1060, 35, 160, 50);
			shop.lock_tex = tex ("lock");
			shop.lock_texR = new Rect (590, 290, 100, 100);
			shop.car_pricesR = new Rect (540, 560, 200, 50);
			shop.play_btn = new GUIStyle { name = "play" };
			shop.buy_btn = new GUIStyle { name = "buy" };
			shop.play_btnR = new Rect (1040, 640, 200, 120);
			shop.back = new GUIStyle { name = "back" };
			shop.backR = new Rect (40, 640, 200, 120);
		}

		if(scene == "level" || scene == "level2"){
			// The car starts at x 1, on its own side, since player_controls counts x below 0 as
			// the opposite lane.
			GameObject car = new GameObject ("player_car") { tag = "Player" };
			car.transform.position = new Vector3 (1, 0, 0);
			car.AddComponent<player_controls> ();
			new GameObject ("button_controller") { tag = "button_controller" };

			InGameGUI gui = new GameObject ("InGameGUI").AddComponent<InGameGUI> ();
			gui.skin = skin (5);
			gui.gui_buttons = new GameObject ("gui_buttons");
			gui.pauseBtn = new GUIStyle { name = "pause" };
			gui.pauseBtnR = new Rect (1180, 20, 80, 80);
			gui.speed_tray = tex ("speed_tray");
			gui.speed_trayR = new Rect (20, 20, 240, 70);
			gui.speed_textR = new Rect (40, 30, 200, 50);
			gui.distance_tray = tex ("distance_tray");
			gui.distance_trayR = new Rect (280, 20, 240, 70);
			gui.distance_textR = new Rect (300, 30, 200, 50);
			// The x of the bonus trays is set as they slide.
			gui.hs_tray = tex ("hs_tray");
			gui.hs_trayR = new Rect (0, 150, 250, 70);
			gui.hs_textR = new Rect (0, 165, 60, 40);
			gui.op_dir_tray = tex ("op_dir_tray");
			gui.op_dir_trayR = new Rect (0, 150, 250, 70);
			gui.op_dir_textR = new Rect (0, 165, 150, 40);
			gui.combo_tray = tex ("combo_tray");
			gui.combo_trayR = new Rect (0, 240, 250, 70);
			gui.combo_textR = new Rect (0, 255, 150, 40);
			gui.pause_bg = tex ("pause_bg");
			gui.pause_bgR = new Rect (340, 150, 600, 500);
			gui.Resume = new GUIStyle { name = "resume" };
			gui.ResumeR = new Rect (490, 250, 300, 80);
			gui.Restart = new GUIStyle { name = "restart" };
			gui.RestartR = new Rect (490, 370, 300, 80);
			gui.Menu = new GUIStyle { name = "menu" };
			gui.MenuR = new Rect (490, 490, 300, 80);
			// Results: distance, close calls, high-speed km, opposite-lane km, each with its payout.
			gui.final_bg = tex ("results_bg");
			gui.final_bgR = new Rect (240, 80, 800, 640);
			// Row i starts at y 180 + 60i, so the rows start at 180 to 360; the totals at y 430
			// clear the last row, which ends at 410.
			gui.final_distances = Enumerable.Range (0, 4).Select (i => new Rect (400, 180 + 60 * i, 200, 50)).ToArray ();
			gui.cashierR = Enumerable.Range (0, 4).Select (i => new Rect (700, 180 + 60 * i, 150, 50)).ToArray ();
			gui.final_scoresR = new Rect (400, 430, 200, 50);
			gui.final_cashR = new Rect (700, 430, 150, 50);
			gui.final_restartR = new Rect (390, 560, 200, 90);
			gui.final_main_menuR = new Rect (690, 560, 200, 90);
		}
	}

	/// <summary>
	/// args[0] names the scene; args[1] is WIDTHxHEIGHT, so 1920x1200 gives width 1920 and height
	/// 1200.
	/// </summary>
	static void Main (string[] args) {
		if(args.Length > 1){
			string[] size = args [1].Split ('x');
			Screen.width = int.Parse (size [0]);
			Screen.height = int.Parse (size [1]);
		}
		// Each line of the prefs file is key=value with an integer value, the same form written
		// back below.
		string prefs_file = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		if(File.Exists (prefs_file))
			foreach (string line in File.ReadAllLines (prefs_file))
				PlayerPrefs.SetInt (line.Split ('=') [0], int.Parse (line.Split ('=') [1]));

		start (args.Length > 0 ? args [0] : "MainMenu");
		GameObject shown = null;
		// The first pass runs empty: no frame is added, and the scene and what start's frame drew
		// are printed.
		string command = "";
		do {
			string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// Looked up again for each command, since a load replaces the car; it is null outside
			// the race scenes.
			GameObject car = GameObject.FindGameObjectWithTag ("Player");
			switch (words.Length == 0 ? "" : words [0]) {
			case "":
				break;
			case "click":
				// The buttons see the tap in this frame, and a level it requests loads at that
				// frame's end, so the frame below starts and draws the new scene.
				Input.tap = new Vector3 (float.Parse (words [1]), float.Parse (words [2]), 0);
				Engine.frame ();
				break;
			// wait 2 runs 119 frames here and one more below: 120 frames, 2 s at timeScale 1.
			case "wait":
				// The last of these frames is the one that every command runs below.
				for (int i = 1; i < float.Parse (words [1]) * 60; i++)
					Engine.frame ();
				break;
			case "axis":
				Input.axes [words [1]] = float.Parse (words [2]);
				break;
			case "fire":
				// Engine.frame clears buttons_down at its end, so the press lasts one frame.
				Input.buttons_down.Add ("Fire1");
				break;
			case "near-miss":
				if(car)
					car.SendMessage ("OnTriggerEnter", new Collider ());
				break;
			case "crash":
				if(car)
					car.SendMessage ("OnCollisionEnter", new Collision ());
				break;
			default:
				// continue goes straight to reading the next line, so an unknown command adds no
				// frame, saves nothing and prints nothing.
				Console.WriteLine ("commands: click X Y, wait S, axis Vertical|Horizontal V, fire, near-miss, crash");
				continue;
			}
			if(words.Length > 0)
				Engine.frame ();
			File.WriteAllLines (prefs_file, PlayerPrefs.values.Select (pref => pref.Key + "=" + pref.Value));

			// A new first object means a scene was loaded, a reload too.
			if(Engine.objects [0] != shown){
				shown = Engine.objects [0];
				Console.WriteLine ("scene " + levels [Application.loadedLevel]);
			}
			foreach (string item in GUI.drawn)
				Console.WriteLine ("  " + item);
		} while ((command = Console.ReadLine ()) != null);
	}
}
