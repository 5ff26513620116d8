/*
 * Draws the driving HUD, the pause menu and the end-of-run cash-out screen with immediate-mode
 * GUI, laid out in a 1280x800 space that is scaled to the real screen. Update copies live figures
 * from the player's player_controls each frame and eases three bonus trays in and out. OnGUI only
 * reads those copies, so what it shows can lag the player by up to a frame. call_game_end freezes
 * the figures, banks the earned cash and high score in PlayerPrefs, runs the achievement checks
 * and switches OnGUI to the results screen. is_paused, control_modes and car_destroyed are public
 * statics, reachable without a reference to this component.
 */
using UnityEngine;


public class InGameGUI : MonoBehaviour {

	public GUISkin skin;

	//Private variables declarations
	private float native_width = 1280;
	/// <summary>
	/// Together with native_width this is the reference resolution every Rect is authored in; rx
	/// and ry map it onto the actual screen.
	/// </summary>
	private float native_height = 800;

	private float timer = 0;

	/// <summary>
	/// Static, so the value outlives scene loads; Start resets it to false, and the pause buttons
	/// set and clear it alongside Time.timeScale.
	/// </summary>
	public static bool is_paused;
	public static int control_modes;
	/// <summary>
	/// Reset to 0 in Start and compared at game end against 5, 10 and 15 for the vehicle
	/// achievements.
	/// </summary>
	public static int car_destroyed;

	//Objects declarations
	private GameObject player;
	private player_controls player_script;


	//Number and score declartions
	private float  distance_travelled;
	private int close_overtakes;
	/// <summary>
	/// Per-frame copies of the running bonus counters; any value above zero makes the matching tray
	/// slide on screen.
	/// </summary>
	private int temp_close_calls;



	/// <summary>
	/// Run totals taken once in call_game_end and shown on the results screen.
	/// </summary>
	private float hs_dis_travelled;
	private float temp_hs;

	private float op_dir_dis;
	private float temp_op_dir_dis;
	private float  speed_of_car;

	private int missile_count;
	private int highest_score;

	private bool flag_matrix_done;

	//Cashier declarations
	private int[] cashier = new int[4];
	/// <summary>
	/// Sum of the four cashier entries, added to the stored user_cash once per run.
	/// </summary>
	private int final_cash;

	//For resizing
	private float rx;
	private float ry;

	//Button controllers
	private GameObject button_controller;

	private bool flag;

	public GameObject gui_buttons;

	public Texture2D speed_tray;
	public Rect speed_trayR;
	public Rect speed_textR;

	public Texture2D distance_tray;
	public Rect distance_trayR;
	public Rect distance_textR;

	public Texture2D hs_tray;
	public Rect hs_trayR;
	public Rect hs_textR;

	public Texture2D score_tray;
	public Rect score_trayR;
	public Rect score_textR;

	public Texture2D op_dir_tray;
	public Rect op_dir_trayR;
	public Rect op_dir_textR;

	public Texture2D combo_tray;
	public Rect combo_trayR;
	public Rect combo_textR;

	public Texture2D best;
	public Rect bestR;
	public Rect best_textR;

	public Texture2D missile_tray;
	public Rect missile_trayR;
	public Rect missile_textR;
	public Rect missile_seconds_text;
	private int missile_seconds;


	//Push to fire label
	public Texture2D push_to_fire;
	public Rect push_to_fireR;
	
	public Texture2D pause_bg;
	public Rect pause_bgR;
	

	//For pasue Section
	public GUIStyle pauseBtn;
	public Rect pauseBtnR;
	private bool showPause;
	public GUIStyle Resume;
	public Rect ResumeR;

	public GUIStyle Restart;
	public Rect RestartR;

	public GUIStyle Menu;
	public Rect MenuR;


	//For End Section
	private bool game_end;


	
	//Fire button
	public Texture fire_btn_green;
	public Texture fire_btn_red;
	public GUITexture fire_btn;



	//Final cashier
	public Texture2D final_bg;
	public Rect final_bgR;

	/// <summary>
	/// Needs at least four entries, indexed in the same order as cashier.
	/// </summary>
	public Rect[] final_distances;

	public Rect[] cashierR = new Rect[4];

	public Rect final_scoresR;
	public Rect final_cashR;

	public Rect final_restartR;
	public Rect final_main_menuR;

	public GoogleAnalyticsV3 ref_analytics;
    private int score;





	private bool is_hs;

	/// <summary>
	/// Slide offsets in native pixels, from 0 (hidden) to 275 (fully in); Update eases them and
	/// OnGUI turns them into tray positions.
	/// </summary>
	private float hs_threshold;
	
	private bool is_opp_dir;
	
	private float opd_threshold;

	private bool is_close_call;
	
	private float close_call_threshold;



	void OnEnable()
	{

		// control_modes is static, so a mode picked earlier survives; only the unset value 0 falls
		// back to mode 1.
		if(control_modes == 0)
			control_modes = 1;
	}
    
    

    
	// Use this for initialization
	void Start () {
		button_controller = GameObject.FindGameObjectWithTag ("button_controller");

		is_paused = false;
		// A Player-tagged object carrying player_controls must exist, because Update reads
		// player_script every frame.
		player = GameObject.FindGameObjectWithTag ("Player");
		player_script = player.GetComponent<player_controls>();
		// Baseline for the record check in call_game_end; a score replaces it only when strictly
		// greater.
		highest_score = PlayerPrefs.GetInt("highest_score",0);

		// The ads object is optional, so every message to it here and below is guarded by a
		// lookup.
		if(GameObject.Find("GoogleMobileAdsObj"))
			GameObject.Find ("GoogleMobileAdsObj").SendMessage ("HideBanner");

		// Computed once, so the scale follows the screen size at scene start.
		rx = Screen.width/native_width;
		ry = Screen.height/native_height;

		car_destroyed = 0;

        int remove_ads_state = PlayerPrefs.GetInt("AddsBought",0); 

		// Analytics is optional; without an Analytics-tagged object logging is skipped.
		if(GameObject.FindGameObjectWithTag("Analytics") != null)
		{
			ref_analytics = GameObject.FindGameObjectWithTag("Analytics").GetComponent<GoogleAnalyticsV3>();
		}
		
		if(ref_analytics)
		{
			ref_analytics.LogScreen("GamePlay");
			ref_analytics.LogEvent(new EventHitBuilder().SetEventCategory("GamePlay").SetEventAction("show"));
		}
	}

	void Update(){
        if (!game_end)
        {
            // Copies are taken only until the game ends, so the results screen keeps the figures
            // read in call_game_end.
            distance_travelled = player_script.total_distance;
            temp_hs = player_script.show_hs;
            temp_op_dir_dis = player_script.show_op_lane_dis;

            temp_close_calls = player_script.show_close_calls;
            missile_count = player_script.missiles_avail;

            if (temp_hs > 0)
            {
                is_hs = true;
            }
            else
            {
                is_hs = false;
            }

            if (temp_op_dir_dis > 0)
            {
                is_opp_dir = true;
            }
            else
            {
                is_opp_dir = false;
            }

            if (temp_close_calls > 0)
            {
                is_close_call = true;
            }
            else
            {
                is_close_call = false;
            }

            // Doubles the player's speed for display: player_speed 60 shows as 120 KmH.
            speed_of_car = player_script.player_speed * 2;
            // Whole seconds left on a 10-second timer: missile_time 3.7 truncates to 3, giving 7.
            missile_seconds = (int)player_script.missile_time;
            missile_seconds = 10 - missile_seconds;
            score = player_script.total_score;

            // Each tray eases toward 275 while its counter is positive and back to 0 when it is
            // not, at 900 native pixels per second, so a full slide takes about 0.31 s. While
            // paused, timeScale 0 makes deltaTime 0 and the trays hold still.
            if (is_hs && hs_threshold < 275)
            {
                hs_threshold = Mathf.MoveTowards(hs_threshold, 275, 900 * Time.deltaTime);
            }
            else if (!is_hs && hs_threshold > 0)
            {
                hs_threshold = Mathf.MoveTowards(hs_threshold, 0, 900 * Time.deltaTime);
            }

            if (is_close_call && close_call_threshold < 275)
            {
                close_call_threshold = Mathf.MoveTowards(close_call_threshold, 275, 900 * Time.deltaTime);
            }
            else if (!is_close_call && close_call_threshold > 0)
            {
                close_call_threshold = Mathf.MoveTowards(close_call_threshold, 0, 900 * Time.deltaTime);
            }

            if (is_opp_dir && opd_threshold < 275)
            {
                opd_threshold = Mathf.MoveTowards(opd_threshold, 275, 900 * Time.deltaTime);
            }
            else if (!is_opp_dir && opd_threshold > 0)
            {
                opd_threshold = Mathf.MoveTowards(opd_threshold, 0, 900 * Time.deltaTime);
            }
        }


    }

	void OnGUI(){
		
		// Scaling the matrix keeps every Rect in 1280x800 units; on a 1920x1200 screen rx and ry
		// are both 1.5.
		GUI.matrix = Matrix4x4.TRS (new Vector3 (0, 0, 0), Quaternion.identity, new Vector3 (rx, ry, 1));

		// Three exclusive screens: the HUD while playing, the results after game end, and
		// otherwise the pause menu.
		if (showPause == false && game_end == false) {
			if (GUI.Button (pauseBtnR, string.Empty, pauseBtn)){
                int remove_ads_state = PlayerPrefs.GetInt("AddsBought",0); 

                gui_buttons.SetActive(false);
				showPause = true;
				is_paused = true;
				// timeScale 0 halts scaled-time movement and AudioListener.pause silences audio
				// until a pause-menu button restores both.
				Time.timeScale = 0.0f;
				AudioListener.pause = true;

				if(GameObject.FindGameObjectWithTag("Analytics") != null)
				{
					ref_analytics = GameObject.FindGameObjectWithTag("Analytics").GetComponent<GoogleAnalyticsV3>();
				}
		
				if(ref_analytics)
				{
					ref_analytics.LogScreen("GamePaused");
					ref_analytics.LogEvent(new EventHitBuilder().SetEventCategory("GamePaused").SetEventAction("show"));
				}

			}
			
			GUI.DrawTexture (speed_trayR, speed_tray);
            GUI.Label(speed_textR, speed_of_car.ToString("0") + " KmH", skin.customStyles[2]);

            GUI.DrawTexture(distance_trayR, distance_tray);
            GUI.Label(distance_textR, distance_travelled.ToString("0.00") + " km", skin.customStyles[3]);


            // This tray enters from the right: at threshold 275 it sits at x 1019, and at 0 it
            // would be at 1294, past the 1280 width, so it is not drawn.
            if (hs_threshold != 0)
            {
                hs_trayR.x = (1294 - hs_threshold);
                hs_textR.x = (1491 - hs_threshold);

                GUI.DrawTexture(hs_trayR, hs_tray);
                GUI.Label(hs_textR, temp_hs.ToString("0.00"), skin.customStyles[0]);

            }



            if (opd_threshold != 0)
            {
                // These trays enter from the left: threshold 275 puts the opposite-lane tray at x
                // 28, while 0 leaves it at -247, off screen.
                op_dir_trayR.x = (-247 + opd_threshold);
                op_dir_textR.x = (-196 + opd_threshold);

                GUI.DrawTexture(op_dir_trayR, op_dir_tray);
                GUI.Label(op_dir_textR, temp_op_dir_dis.ToString("0.00"), skin.customStyles[0]);
            }

            if (close_call_threshold != 0)
            {
                combo_trayR.x = (-247 + close_call_threshold);
                combo_textR.x = (-211 + close_call_threshold);

                GUI.DrawTexture(combo_trayR, combo_tray);
                GUI.Label(combo_textR, "x" + temp_close_calls.ToString(), skin.customStyles[0]);
            }

		}
		else if(game_end){
			
			GUI.DrawTexture (final_bgR, final_bg);
			
			GUI.Label(final_distances[0],distance_travelled.ToString("0.00"),skin.customStyles[0]);
			GUI.Label(final_distances[1],close_overtakes.ToString(),skin.customStyles[0]);
			GUI.Label(final_distances[2],hs_dis_travelled.ToString("0.00"),skin.customStyles[0]);
			GUI.Label(final_distances[3],op_dir_dis.ToString("0.00"),skin.customStyles[0]);
			
			for(int i=0;i<4;i++){
				
				GUI.Label(cashierR[i],cashier[i].ToString(),skin.customStyles[0]);
			}
			
			GUI.Label(final_cashR,final_cash.ToString(),skin.customStyles[4]);
			GUI.Label(final_scoresR,score.ToString(),skin.customStyles[4]);


			//restart button
			if(GUI.Button(final_restartR, "", Restart)){
				gui_buttons.SetActive(false);

				// timeScale is global, so it is set back to 1 before the scene reload.
				Time.timeScale = 1.0f;
				Application.LoadLevel(Application.loadedLevel);
				if(GameObject.Find("GoogleMobileAdsObj"))
					GameObject.Find("GoogleMobileAdsObj").SendMessage("show_start_app_ads");
			}
			
			if(GUI.Button(final_main_menuR, "", Menu)){

				gui_buttons.SetActive(false);
				Time.timeScale = 1.0f;
				Application.LoadLevel("MainMenu");
				if(GameObject.Find("GoogleMobileAdsObj"))
					GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
			}

		} else{

			// Every pause-menu exit clears showPause and is_paused and restores time and audio;
			// Restart and Menu then load a scene.
			GUI.DrawTexture (pause_bgR, pause_bg);
			
			
			if(GUI.Button(ResumeR, "", Resume)){
				gui_buttons.SetActive(true);
				showPause = false;
				is_paused = false;
				Time.timeScale = 1.0f;
				AudioListener.pause = false;	
			}
			
			if(GUI.Button(RestartR, "", Restart)){
				gui_buttons.SetActive(false);
				showPause = false;
				is_paused = false;
				Time.timeScale = 1.0f;
				AudioListener.pause = false;
				Application.LoadLevel(Application.loadedLevel);
				if(GameObject.Find("GoogleMobileAdsObj"))
					GameObject.Find("GoogleMobileAdsObj").SendMessage("show_start_app_ads");
			}
			
			if(GUI.Button(MenuR, "", Menu)){
				gui_buttons.SetActive(false);
				showPause = false;
				is_paused = false;
				Time.timeScale = 1.0f;
				AudioListener.pause = false;
				Application.LoadLevel("MainMenu");
				if(GameObject.Find("GoogleMobileAdsObj"))
					GameObject.Find("GoogleMobileAdsObj").SendMessage("ShowInterstitial");
			}

		}
		
	}

	/// <summary>
	/// The game_end guard makes the bookkeeping run once, so repeated calls do not bank cash twice;
	/// the analytics block after the guard runs on every call.
	/// </summary>
	public void call_game_end(){
		if(game_end == false){

			gui_buttons.SetActive(false);
			game_end = true;

			// score is the value last copied in Update; it is not reread here.
			if(score > highest_score){
				PlayerPrefs.SetInt("highest_score",score);
			}
			
			distance_travelled = player_script.total_distance;
			close_overtakes = player_script.close_calls;
			hs_dis_travelled = player_script.keep_above_hs;
			op_dir_dis = player_script.opposit_lane_dis;

			

			// Order is distance, close calls, high speed, opposite lane, matching cashierR. The
			// cast binds before the division, so this is integer division: 7.9 km becomes 7, then
			// 3.
			cashier[0] = (int)distance_travelled/2;
			cashier[1] = close_overtakes*5;
			// Halving then doubling leaves the value unchanged, so this just truncates: 7.3 gives
			// 7.
			cashier[2] = (int)((hs_dis_travelled/2)*2);
			cashier[3] = (int)op_dir_dis;
			// Example: distance 7.9, 4 close calls, 7.3 high speed and 2.6 opposite lane give 3 +
			// 20 + 7 + 2 = 32.
			final_cash = cashier[0]+cashier[1]+cashier[2]+cashier[3];


			// Earned cash is added to the stored balance, which car_selection spends.
			int temp_cash = PlayerPrefs.GetInt("user_cash",0);
			temp_cash+=final_cash;
			PlayerPrefs.SetInt("user_cash", temp_cash);





			//Achievements Check
			if(distance_travelled >=50){
				// This gate and the three after it enter each check only at its lowest tier; the
				// higher tiers are tested inside.
				check_for_distance_ach();
			}

			if(close_overtakes >=15){
				check_for_close_call_ach();
			}

			if(score >=20000){
				check_for_score_ach();
			}

			if(car_destroyed >= 5){
				check_for_veh_des_ach();
			}
		}

		if(GameObject.FindGameObjectWithTag("Analytics") != null)
		{
			ref_analytics = GameObject.FindGameObjectWithTag("Analytics").GetComponent<GoogleAnalyticsV3>();
		}
		
		if(ref_analytics)
		{
			ref_analytics.LogScreen("GameOver");
			ref_analytics.LogEvent(new EventHitBuilder().SetEventCategory("GameOver").SetEventAction("show"));
		}
	}

	/// <summary>
	/// A tier is tested only while its ach_N flag is 0, so an unlocked tier is never sent again.
	/// Unlocking writes ach_N and ach_unlocked_N as 1 and sends unlock_ach with N to the ads object
	/// when it exists. Tiers here are 50, 100 and 200 km.
	/// </summary>
	public void check_for_distance_ach(){
		//Achievements

		//Travelled 50 km without crash
		if(PlayerPrefs.GetInt("ach_1",0) == 0)
		{
			if(distance_travelled >= 50)
			{
				PlayerPrefs.SetInt("ach_1",1);
				PlayerPrefs.SetInt("ach_unlocked_1",1);

                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",1);
			}
		}

		//Traveled 100km without crash
		if(PlayerPrefs.GetInt("ach_2",0) == 0)
		{
			if(distance_travelled >= 100)
			{
				PlayerPrefs.SetInt("ach_2",1);
				PlayerPrefs.SetInt("ach_unlocked_2",1);

                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",2);
			}
		}

		//Travelled 200km without crash
		if(PlayerPrefs.GetInt("ach_3",0) == 0)
		{
			if(distance_travelled >= 200)
			{
				PlayerPrefs.SetInt("ach_3",1);
				PlayerPrefs.SetInt("ach_unlocked_3",1);

                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",3);
			}
		}
	}

	/// <summary>
	/// Same pattern for score tiers 20000, 75000 and 150000 (ach_4 to ach_6).
	/// </summary>
	public void check_for_score_ach(){
		if(PlayerPrefs.GetInt("ach_4") == 0)
		{
			if(score >= 20000)
			{
				PlayerPrefs.SetInt("ach_4",1);
				PlayerPrefs.SetInt("ach_unlocked_4",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",4);
			}
		}

		if(PlayerPrefs.GetInt("ach_5") == 0)
		{
			if(score >= 75000)
			{
				PlayerPrefs.SetInt("ach_5",1);
				PlayerPrefs.SetInt("ach_unlocked_5",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",5);
			}
		}

		if(PlayerPrefs.GetInt("ach_6") == 0)
		{
			if(score >= 150000)
			{
				PlayerPrefs.SetInt("ach_6",1);
				PlayerPrefs.SetInt("ach_unlocked_6",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",6);
			}
		}
	}

	/// <summary>
	/// Same pattern for close-call tiers 15, 25 and 50 (ach_7 to ach_9).
	/// </summary>
	public void check_for_close_call_ach(){
		if(PlayerPrefs.GetInt("ach_7") == 0)
		{
			if(close_overtakes >= 15)
			{
				PlayerPrefs.SetInt("ach_7",1);
				PlayerPrefs.SetInt("ach_unlocked_7",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",7);
			}
		}
		
		if(PlayerPrefs.GetInt("ach_8") == 0)
		{
			if(close_overtakes >= 25)
			{
				PlayerPrefs.SetInt("ach_8",1);
				PlayerPrefs.SetInt("ach_unlocked_8",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",8);
			}
		}
		
		if(PlayerPrefs.GetInt("ach_9") == 0)
		{
			if(close_overtakes >= 50)
				
			{
				PlayerPrefs.SetInt("ach_9",1);
				PlayerPrefs.SetInt("ach_unlocked_9",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",9);
			}
		}
	}

	/// <summary>
	/// Same pattern for destroyed-vehicle tiers 5, 10 and 15 (ach_10 to ach_12).
	/// </summary>
	public void check_for_veh_des_ach(){
		if(PlayerPrefs.GetInt("ach_10") == 0)
		{
			if(car_destroyed >=5 )
			{
				PlayerPrefs.SetInt("ach_10",1);
				PlayerPrefs.SetInt("ach_unlocked_10",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",10);
			}
		}
		
		if(PlayerPrefs.GetInt("ach_11") == 0)
		{
			if(car_destroyed >=10 )
			{
				PlayerPrefs.SetInt("ach_11",1);
				PlayerPrefs.SetInt("ach_unlocked_11",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",11);
			}
		}
		
		if(PlayerPrefs.GetInt("ach_12") == 0)
		{
			if(car_destroyed >=15 )
			{
				PlayerPrefs.SetInt("ach_12",1);
				PlayerPrefs.SetInt("ach_unlocked_12",1);
                if (GameObject.Find("GoogleMobileAdsObj"))
				    GameObject.Find("GoogleMobileAdsObj").SendMessage("unlock_ach",12);
			}
		}
	}
}
