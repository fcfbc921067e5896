	using UnityEngine;

/// <summary>
/// Follows the player at a fixed offset, clamped so the view never shows past the background
/// sprite; toggle_static freezes the camera where it is.
/// </summary>
public class Camera_Script : MonoBehaviour {
	public GameObject Player;
	public GameObject Background;
	public GameObject UI_Overlay;
	public Vector3 display;

	public bool toggle_static;

	private SpriteRenderer bg_image;
	private Vector3 bg_center;
	private Vector3 bg_extents;

	private SpriteRenderer ui_image;
	private Vector3 ui_center;
	private Vector3 ui_extents;

	private float bound_x_max, bound_x_min;
	private float bound_y_max, bound_y_min;

	private Vector3 offset;

	//use warmup to determine camera bounds and screen size

	void Start () { 
		//attempt to load player if the game failed to attach the player
		if(Player == null){
			Player = GameObject.Find("Player");
		}

		//retrieve the offset between the player and the main camera
		offset = new Vector3(transform.position.x - Player.transform.position.x,
				             transform.position.y - Player.transform.position.y,
				             transform.position.z - Player.transform.position.z);

		//retrieve info of background plane
		bg_image = Background.GetComponent<SpriteRenderer> ();
		bg_center = bg_image.bounds.center;
		bg_extents = bg_image.bounds.extents;

		//retrieving info of overlay
		ui_image = UI_Overlay.GetComponent<SpriteRenderer> ();

		//max and min bound example:
		//for the x-axis, an example:
		//largest x = x center + the extend, then subtract the aspect ratio scaled by
		//the orthographoc size of the camera.
		
		bound_x_max = (bg_center.x + bg_extents.x) - (camera.orthographicSize * camera.aspect);
		// Half the view width is orthographicSize * aspect, so the camera centre must stay that
		// far inside each edge. Example: size 5, aspect 1.6 keeps it 8 units in.
		bound_x_min = (bg_center.x - bg_extents.x) + (camera.orthographicSize * camera.aspect);
		
		bound_y_max = (bg_center.y + bg_extents.y) - camera.orthographicSize;
		// The lower bound is pushed down by the overlay's full height so the camera can travel far
		// enough for the bottom of the background to show above the UI strip.
		bound_y_min = (bg_center.y - bg_extents.y) - (ui_image.bounds.size.y) + camera.orthographicSize;
		
		// Exposed only so the background extents can be inspected.
		display = bg_extents;
	}

	void Update() {
		// The offset is taken once in Start, so moving the player or camera before Start changes
		// the follow distance.
		if (toggle_static == false) {
			float new_x;
			float new_y;
			float new_z;
			
			//determine new position from player + the offset
			new_x = Player.transform.position.x + offset.x;
			new_y = Player.transform.position.y + offset.y;
			new_z = Player.transform.position.z + offset.z;
			
			//ensure camera doesnt exceed background bounds.
			//check x axis:
			if (new_x > bound_x_max) {
				new_x = bound_x_max;
			} else if (new_x < bound_x_min) {
				new_x = bound_x_min;
			}
			
			//check y axis:
			if (new_y > bound_y_max) {
				new_y = bound_y_max;
			} else if (new_y < bound_y_min) {
				new_y = bound_y_min;
			}
			
			//set the camera to the new position given:
			transform.position = new Vector3(new_x, new_y, new_z);
			
		}
	}
}
