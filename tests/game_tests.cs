/*
 * Checks the game scripts through the static engine the example drives: each test starts a scene
 * with prefs, axes, time scale, sound pause and screen size reset, then feeds taps, held axes,
 * waits and physics messages as frames. Assertions read the scene name, script fields,
 * PlayerPrefs, exact GUI.drawn lines and what the ads and analytics objects print. Tap points fall
 * inside the rects that example.build sets.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class game_tests {

	/// <summary>
	/// xUnit makes a new instance for each test, so each test's captured output starts empty.
	/// </summary>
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
		// The first frame lets the buttons see the tap and loads any requested level at its end;
		// the second frame starts and draws that scene.
		Input.tap = new Vector3 (x, y, 0);
		Engine.frame ();
		Engine.frame ();
	}

	/// <summary>
	/// wait(10) is 600 frames of 1/60 s; while timeScale is 0 these frames advance nothing.
	/// </summary>
	static void wait (float seconds) {
		for (int i = 0; i < seconds * 60; i++)
			Engine.frame ();
	}

	static string scene { get { return example.levels [Application.loadedLevel]; } }

	static player_controls car { get { return GameObject.FindGameObjectWithTag ("Player").GetComponent<player_controls> (); } }

	static bool drew (string item) {
		return GUI.drawn.Contains (item);
	}

	// The run ends with these totals after one more frame of driving.
	static void crash (float distance, int close_calls, float high_speed_km, float opposite_lane_km) {
		car.total_distance = distance;
		car.close_calls = close_calls;
		car.keep_above_hs = high_speed_km;
		car.opposit_lane_dis = opposite_lane_km;
		Engine.frame ();
		car.gameObject.SendMessage ("OnCollisionEnter", new Collision ());
		Engine.frame ();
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

	[Fact]
	public void shop_browsing_wraps_between_car_1_and_car_6 () {
		start ("car_selection");
		// 240,350 lies in prev_btnR, 180 to 300 by 290 to 410; 1040,350 lies in next_btnR.
		click (240, 350);
		Assert.Equal (6, car_selection.car_selected);
		Assert.True (drew ("texture car6_settings"));
		click (1040, 350);
		Assert.Equal (1, car_selection.car_selected);
		Assert.True (drew ("texture car1_settings"));
	}

	[Fact]
	public void buying_spends_the_price_only_with_enough_cash () {
		start ("car_selection");
		PlayerPrefs.SetInt ("user_cash", 49);
		// Two next taps show car 3 at 50; 1140,700 lies in play_btnR, used here to buy.
		click (1040, 350);
		click (1040, 350);
		Assert.True (drew ("label 50"));
		click (1140, 700);
		Assert.Equal (49, PlayerPrefs.GetInt ("user_cash"));
		Assert.Equal (0, PlayerPrefs.GetInt ("car_locked3"));

		PlayerPrefs.SetInt ("user_cash", 60);
		click (1140, 700);
		Assert.Equal (10, PlayerPrefs.GetInt ("user_cash"));
		Assert.Equal (1, PlayerPrefs.GetInt ("car_locked3"));
		Assert.True (drew ("button play at 1040,640,200,120"));
	}

	[Fact]
	public void play_takes_an_owned_car_to_the_race_and_back_goes_to_the_menu () {
		start ("car_selection");
		car_selection.car_selected = 0;
		click (1140, 700);
		Assert.Equal (1, car_selection.car_selected);
		Assert.Equal ("level2", scene);

		start ("car_selection");
		// 140,700 lies in backR, 40 to 240 by 640 to 760.
		click (140, 700);
		Assert.Equal ("main_menu2", scene);
	}

	[Fact]
	public void driving_shows_speed_distance_and_the_high_speed_tray () {
		start ("level");
		Assert.Contains ("ads: HideBanner", printed.ToString ());
		Assert.Contains ("analytics: screen GamePlay", printed.ToString ());
		// From 40 at 10 a second, full gas hits the 100 cap after 6 s, shown as 200 KmH; braking
		// then falls to the 20 floor in 8 s, below high_speed 50.
		Input.axes ["Vertical"] = 1;
		wait (10);
		Assert.Equal (100, car.player_speed);
		Assert.True (drew ("label 200 KmH"));
		Assert.True (drew ("label " + car.total_distance.ToString ("0.00") + " km"));
		Assert.True (drew ("texture hs_tray"));

		Input.axes ["Vertical"] = -1;
		wait (10);
		Assert.Equal (20, car.player_speed);
		Assert.False (drew ("texture hs_tray"));
	}

	[Fact]
	public void opposite_lane_counts_in_2_way_only_and_a_close_call_combo_ends_after_3_s () {
		start ("MainMenu");
		click (200, 200);
		// At 2 a second from x 1, the car reaches the -2 edge after 1.5 s.
		Input.axes ["Horizontal"] = -1;
		wait (2);
		Assert.Equal (-2, car.transform.position.x);
		Assert.Equal (0, car.opposit_lane_dis);

		start ("MainMenu");
		click (500, 200);
		Input.axes ["Horizontal"] = -1;
		wait (2);
		Assert.True (car.opposit_lane_dis > 0);
		Assert.True (drew ("texture op_dir_tray"));

		car.gameObject.SendMessage ("OnTriggerEnter", new Collider ());
		wait (1);
		Assert.True (drew ("label x1"));
		// Three more seconds pass combo_time 3 without a close call, which ends the combo.
		wait (3);
		Assert.False (drew ("texture combo_tray"));
	}

	[Fact]
	public void pause_stops_time_sound_controls_and_the_car_until_resume () {
		start ("level");
		// At 11 s one missile is ready, so the Fire press while paused would destroy a car if
		// Update ran.
		wait (11);
		// Found before pausing, since Find skips inactive objects.
		GameObject controls = GameObject.Find ("gui_buttons");
		// 1220,60 lies in pauseBtnR; 640,290 below lies in ResumeR.
		click (1220, 60);
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		Assert.False (controls.activeSelf);
		Assert.True (drew ("button resume at 490,250,300,80"));
		Assert.Contains ("analytics: screen GamePaused", printed.ToString ());
		float distance = car.total_distance;
		wait (11);
		Input.buttons_down.Add ("Fire1");
		Engine.frame ();
		Assert.Equal (distance, car.total_distance);
		Assert.Equal (0, InGameGUI.car_destroyed);

		click (640, 290);
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
		Assert.True (controls.activeSelf);
		wait (1);
		Assert.True (car.total_distance > distance);
	}

	[Fact]
	public void restart_and_menu_leave_the_race_from_pause_and_results () {
		start ("level");
		click (1220, 60);
		// 640,410 lies in RestartR; 790,605 below lies in final_main_menuR.
		click (640, 410);
		Assert.Equal ("level", scene);
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause);
		Assert.True (drew ("button pause at 1180,20,80,80"));
		Assert.Contains ("ads: show_start_app_ads", printed.ToString ());

		crash (1, 0, 0, 0);
		click (790, 605);
		Assert.Equal ("MainMenu", scene);
		Assert.Contains ("ads: ShowInterstitial", printed.ToString ());
	}

	[Fact]
	public void a_crash_pays_once_and_saves_only_a_beaten_high_score () {
		start ("level");
		PlayerPrefs.SetInt ("user_cash", 100);
		PlayerPrefs.SetInt ("highest_score", 30000);
		// Rebuilding the race after setting the prefs starts the run with them in place.
		example.start ("level");
		crash (7.9f, 3, 12.6f, 2.5f);
		// A second call_game_end must not pay again; the cash below counts one payout.
		GameObject.Find ("InGameGUI").GetComponent<InGameGUI> ().call_game_end ();
		// 7 km / 2, 3 close calls x 5, 12 high-speed km, 2 opposite-lane km
		Assert.Equal (100 + 3 + 15 + 12 + 2, PlayerPrefs.GetInt ("user_cash"));
		Assert.True (drew ("label 32"));
		// The score is (7.9 + 12.6 + 2.5) * 1000 + 3 * 100 = 23300, with the last frame's driving
		// truncated away; it beats 1000 but not 30000.
		Assert.Equal (30000, PlayerPrefs.GetInt ("highest_score"));
		Assert.Contains ("analytics: screen GameOver", printed.ToString ());

		PlayerPrefs.SetInt ("highest_score", 1000);
		example.start ("level");
		crash (7.9f, 3, 12.6f, 2.5f);
		Assert.Equal (23300, PlayerPrefs.GetInt ("highest_score"));
	}

	[Fact]
	public void achievements_unlock_once_and_only_ready_missiles_destroy_vehicles () {
		start ("level");
		crash (60, 0, 0, 0);
		Assert.Equal (1, PlayerPrefs.GetInt ("ach_1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ach_unlocked_1"));
		// The newline keeps unlock_ach 10 from matching.
		Assert.Contains ("unlock_ach 1" + Environment.NewLine, printed.ToString ());

		printed.GetStringBuilder ().Clear ();
		example.start ("level");
		Input.buttons_down.Add ("Fire1");
		Engine.frame ();
		Assert.Equal (0, InGameGUI.car_destroyed);
		// About 51 s of reloads at one every 10 s gives five missiles, not six.
		wait (51);
		for (int i = 0; i < 5; i++) {
			Input.buttons_down.Add ("Fire1");
			Engine.frame ();
		}
		crash (60, 0, 0, 0);
		Assert.Equal (5, InGameGUI.car_destroyed);
		Assert.Contains ("unlock_ach 10", printed.ToString ());
		// example.start keeps PlayerPrefs, so the already unlocked achievement 1 is not sent
		// again.
		Assert.DoesNotContain ("unlock_ach 1" + Environment.NewLine, printed.ToString ());
	}
}
