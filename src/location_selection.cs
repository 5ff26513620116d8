/*
 * Shows a Play button that opens car selection and a Desert button that sets the static
 * track_selected to 1 and loads the level scene, using fixed Rects in 1280x800 space scaled to the
 * screen.
 */
using UnityEngine;

public class location_selection : MonoBehaviour {

	private float native_width = 1280;
	private float native_height = 800;

	public static int track_selected;

	void Start () {

	}

	void Update () {

	}

	void OnGUI(){
		
		float rx = Screen.width / native_width;
		float ry = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(rx, ry, 1));

		if(GUI.Button(new Rect(900,650,150,100),"Play")){

			Application.LoadLevel("car_selection");
		}

		if(GUI.Button(new Rect(200,300,150,100),"Desert")){
			
			track_selected = 1;

			Application.LoadLevel("level");
		}
		
	}
}
