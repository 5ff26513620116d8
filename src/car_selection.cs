/*
 * Lets the player browse cars, buy locked ones with saved cash and start a run in an unlocked one.
 * The browse index, the PlayerPrefs car_locked flags and the user_cash balance drive OnGUI. A car
 * whose flag equals 1 gets a Play button; any other car gets a Buy button, a lock icon and its
 * price. The chosen index is stored in the static car_selected.
 */
using UnityEngine;

public class car_selection : MonoBehaviour {
	
	public int[] car_prices;
	public Rect car_pricesR;
	private float native_width = 1280;
	private float native_height = 800;
	/// <summary>
	/// Browsing cycles car_index over 1 to 6, so car_prices and car_settings need at least seven
	/// entries; index 0 is never shown.
	/// </summary>
	private int max_cars = 7;
	public GUISkin skin;

	private int car_index = 0;
	private int last_car_selected = 0;
	private int total_cash;
	public static int car_selected = 0;

	public GameObject[] cars;
	public Texture2D[] car_settings;
	public Rect car_settingsR;

	public GUIStyle next_btn;
	public Rect next_btnR;

	public GUIStyle prev_btn;
	public Rect prev_btnR;

	public GUIStyle play_btn;
	public Rect play_btnR;

	public GUIStyle back;
	public Rect backR;

	public Texture2D lock_tex;
	public Rect lock_texR;

	public GUIStyle buy_btn;
	public Rect buy_btnR;

	public Rect cash_label_textR;
	public Texture2D money_label;
	public Rect money_labelR;

	public Texture2D title;
	public Rect titleR;

	private GameObject ads_obj;

	void OnEnable()
	{
		ads_obj = GameObject.Find("GoogleMobileAdsObj");
	}

	void Start () {
		car_index = 1;
		// The if covers only the next line, so car 2 is always set to 1, and car 1 is set
		// everywhere except in the Windows editor.
		if(Application.platform!=RuntimePlatform.WindowsEditor)
		PlayerPrefs.SetInt("car_locked1",1);
        
		PlayerPrefs.SetInt("car_locked2",1);
	}

	void Update () {
		// Reread every frame so that a purchase shows at once.
		total_cash = PlayerPrefs.GetInt ("user_cash");
	}
	
	void OnGUI(){
		
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

		GUI.DrawTexture (titleR, title);
		if (GUI.Button (next_btnR, "", next_btn)) {
			
			car_index ++;
			// Example: from 6, next gives 7 and wraps to 1; from 1, prev gives 0 and wraps to 6.
			if(car_index >= max_cars)
				car_index = 1;
            
			car_selected = car_index;
		}

		if (GUI.Button (prev_btnR, "", prev_btn)) {

			car_index--;
			if(car_index <=0)
				car_index = max_cars - 1;
            
			car_selected = car_index;
		}

		GUI.DrawTexture (car_settingsR, car_settings [car_index]);

		GUI.DrawTexture (money_labelR, money_label);
		GUI.Label (cash_label_textR, total_cash.ToString (), skin.customStyles [5]);

		if (GUI.Button (backR, "", back)) {
			Application.LoadLevel ("main_menu2");
		}

		//Play button active if car is unlocked
		if (PlayerPrefs.GetInt ("car_locked" + car_index) == 1) {
			
			// Reached only when the car_locked entry for this index is exactly 1; any other value,
			// including a missing key, takes the Buy branch.
			if (GUI.Button (play_btnR, "", play_btn)) {
				
				car_selected = car_index;
				
				Application.LoadLevel ("level2");
			}
		} else {

			if(GUI.Button(play_btnR, "",buy_btn)){

				// With too little cash nothing happens; on success the flag makes Play appear on
				// the next GUI pass.
				if(total_cash >= car_prices[car_index])
				{
					total_cash = total_cash - car_prices[car_index];
					PlayerPrefs.SetInt ("user_cash", total_cash);
					PlayerPrefs.SetInt ("car_locked" + car_index.ToString(), 1);
				}
			}

			GUI.DrawTexture (lock_texR, lock_tex);
			GUI.Label (car_pricesR,car_prices[car_index].ToString(),skin.customStyles[6]);

		}

	}
}
