using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class game_tests {

	StringWriter printed = new StringWriter ();

	// A fresh start of the example on a scene: empty PlayerPrefs, no input, time running.
	void start (string scene, int width = 1280, int height = 800) {
		Console.SetOut (printed);
		PlayerPrefs.values.Clear ();
		Input.axes.Clear ();
		Time.timeScale = 1;
		AudioListener.pause = false;
		Screen.width = width;
		Screen.height = height;
		example.start (scene);
	}

	// A tap, then one more frame, as the example's click does.
	static void click (float x, float y) {
		Input.tap = new Vector3 (x, y, 0);
		Engine.frame ();
		Engine.frame ();
	}

	static void wait (float seconds) {
		for (int i = 0; i < seconds * 60; i++)
			Engine.frame ();
	}

	static string scene { get { return example.levels [Application.loadedLevel]; } }

	static player_controls car { get { return GameObject.FindGameObjectWithTag ("Player").GetComponent<player_controls> (); } }

	static bool drew (string item) {
		return GUI.drawn.Contains (item);
	}

	[Fact]
	public void main_menu_taps_pick_the_mode_on_a_stretched_screen () {
		start ("MainMenu", 1920, 1200);
		click (1000, 300);
		Assert.Equal ("MainMenu", scene);
		click (750, 300);
		Assert.Equal (2, main_menu.game_mode);
		Assert.Equal ("level", scene);

		start ("MainMenu", 1920, 1200);
		click (300, 300);
		Assert.Equal (1, main_menu.game_mode);
		Assert.Equal ("level", scene);
	}

	[Fact]
	public void track_selection_loads_the_race_or_the_shop () {
		start ("location_selection");
		click (275, 350);
		Assert.Equal (1, location_selection.track_selected);
		Assert.Equal ("level", scene);

		start ("location_selection");
		click (975, 700);
		Assert.Equal ("car_selection", scene);
	}
}
