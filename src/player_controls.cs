using UnityEngine;

public class player_controls : MonoBehaviour {

	private float min_speed = 20;
	private float max_speed = 100;
	// player_speed change a second on full gas or brake.
	private float acceleration = 10;
	private float steer_speed = 2;
	private float road_edge = 2;
	// 100 KmH on the HUD, which shows twice player_speed.
	private float high_speed = 50;
	private float combo_time = 3;
	private float missile_reload_time = 10;

	public float player_speed = 40;
	public float total_distance;

	public float show_hs;
	public float keep_above_hs;

	public float show_op_lane_dis;
	public float opposit_lane_dis;

	public int show_close_calls;
	public int close_calls;

	public int missiles_avail;
	public float missile_time;

	public int total_score;

	private float combo_timer;
	private bool crashed;

	void Update () {
		if(crashed || InGameGUI.is_paused)
			return;

		player_speed = Mathf.Clamp (player_speed + Input.GetAxis ("Vertical") * acceleration * Time.deltaTime, min_speed, max_speed);

		// x < 0 is the opposite side of the road.
		Vector3 pos = transform.position;
		pos.x = Mathf.Clamp (pos.x + Input.GetAxis ("Horizontal") * steer_speed * Time.deltaTime, -road_edge, road_edge);
		transform.position = pos;

		// The km driven in this frame, at the KmH the HUD shows.
		float km = player_speed * 2 * Time.deltaTime / 3600;
		total_distance += km;

		if(player_speed >= high_speed){
			keep_above_hs += km;
			show_hs += km;
		} else
			show_hs = 0;

		if(main_menu.game_mode == 2 && pos.x < 0){
			opposit_lane_dis += km;
			show_op_lane_dis += km;
		} else
			show_op_lane_dis = 0;

		// The close-call combo ends after combo_time without another close call.
		combo_timer += Time.deltaTime;
		if(combo_timer >= combo_time)
			show_close_calls = 0;

		missile_time += Time.deltaTime;
		if(missile_time >= missile_reload_time){
			missiles_avail++;
			missile_time = 0;
		}

		// A missile destroys the vehicle ahead.
		if(Input.GetButtonDown ("Fire1") && missiles_avail > 0){
			missiles_avail--;
			InGameGUI.car_destroyed++;
		}

		total_score = (int)((total_distance + keep_above_hs + opposit_lane_dis) * 1000) + 100 * close_calls;
	}

	// A traffic car passed close by.
	void OnTriggerEnter (Collider other){
		close_calls++;
		show_close_calls++;
		combo_timer = 0;
	}

	// The car hit a traffic car: it stops for good and the run ends.
	void OnCollisionEnter (Collision collision){
		crashed = true;
		player_speed = 0;
		GameObject.Find ("InGameGUI").SendMessage ("call_game_end");
	}
}
