	using UnityEngine;
using System;
using System.Timers;

/// <summary>
/// Builds the note and chord sequence from double-clicks and replays it on a System.Timers.Timer.
/// The timer fires off the main thread, so its handler only sets flags, and FixedUpdate does the
/// Unity work.
/// </summary>
public class MouseBehavior : MonoBehaviour {

	//debounce time in seconds
	const float debounce_time = 0.05f;
	//if the interval between clicks is less than this time, then it is a double click
	const float dbl_click_time = 0.3f;

	//double arrays containing gameObjects for clicking
	public GameObject[] StaffPositions;
	public GameObject[] ChordPositions;
	public GameObject Player;

	public AudioClip fail_sound;
	public AudioClip intro_clip;
	
	private int staff_index;
	private int chord_index;
	private int staff_cap;
	private float prev_time;
	private Rigidbody2D player_body;

	//Objects for timer
	public double interval_ms = 500; //timer interval, 500 ms = 0.5s
	private bool is_running;		//determine if the timer should run or not;
	private Vector2[] beat_delta;
	//reset:
	private Vector3 player_start;

	//timer stuff
	// volatile: the timer thread sets it after tick_count, so FixedUpdate never sees it with the old tick.
	private volatile bool timer_update;
	private Timer beat_timer;
	private int tick_count;
	private bool reset_flag;
	private bool victory_flag;

	//Other behaviors that need to be called
	private Player_Script plr_script;
	private FadeInLevel fader_script;

	//used for determining what to do with staff or chord objects
	public Vector2 IU_speed = new Vector2 ( 0f, 2.30f );
	public Vector2 ID_speed = new Vector2 ( 0f, -2.30f );
	public Vector2 IS_speed = new Vector2 ( 0f, 0f );
	public Vector2 CR_speed = new Vector2 ( 2.30f, 0f );
	public Vector2 CL_speed = new Vector2 ( -2.30f, 0f );
	public Vector2 CS_speed = new Vector2 ( 0f, 0f );

	void Start () {
		fader_script = this.GetComponent<FadeInLevel>();
		player_start = Player.transform.position;
		plr_script = Player.GetComponent<Player_Script>();

		//timer grabbing of script
		beat_timer = new Timer(interval_ms);
		beat_timer.Elapsed += new ElapsedEventHandler(beat_interval_handler);

		prev_time = 0;
		staff_index = 0;
		chord_index = 0;
		staff_cap = StaffPositions.Length;	//store length of array positions
		//initialze the stored beat data
		beat_delta = new Vector2[staff_cap+1];
		player_body = Player.GetComponent<Rigidbody2D>();

		//play intro music
		fader_script.fade_in();
		// fade_in is called here to restart the fade explicitly; FadeInLevel's own Start also sets
		// it up.
		AudioSource.PlayClipAtPoint(intro_clip, new Vector3(0, 0, -5));
	}

	private void beat_interval_handler(System.Object source, ElapsedEventArgs e){
		//handle the timer logic here
		if(tick_count < staff_index || tick_count < chord_index){
			//on each beat, update the staff accordingly
			tick_count++;
			timer_update = true;
		}
		else{
			//either reset timer or move on depending on if the player won or not
			is_running = false;
			beat_timer.Stop();
			tick_count = 0;
			//check if player has won:
			if(plr_script.victory_state == true){
				//victory music glory pose then level load back, faded out in FixedUpdate.
				victory_flag = true;
			}
			else{
				//trigger level reset due to player not winning
				reset_flag = true;
			}
			
		}
	}

	void FixedUpdate () {
		//doing an if check to ensure the player isn't running already to prevent strumming
		//during other circumstances.
		if(is_running == true && timer_update == true){
			//assume staff and chord have the same length
			player_body.velocity = beat_delta[tick_count];

			AudioClip note_audio = null;
			AudioClip chord_audio = null;
			//while polling through the staff or chord objects, evoke sound
			if(tick_count != staff_cap){
				note_audio = StaffPositions[tick_count].GetComponent<AudioSource>().clip;
				chord_audio = ChordPositions[tick_count].GetComponent<AudioSource>().clip;
			}
			if(note_audio != null){
				AudioSource.PlayClipAtPoint(note_audio, new Vector3( 0, 0, 5));
			}
			if(chord_audio != null){
				AudioSource.PlayClipAtPoint(chord_audio, new Vector3( 0, 0, 0));
			}
			//disable the timer input
			timer_update = false;
		}
		// The reset and the fade-out are deferred to here because the timer thread cannot move the
		// player or change components.
		if (victory_flag == true){
			victory_flag = false;
			fader_script.fade_out();
		}
		if (reset_flag == true){
			AudioSource.PlayClipAtPoint(fail_sound, new Vector3(0, 0, -5));
			reset_flag = false;
			Player.transform.position = player_start;
			//set player velocity to 0
			Player.rigidbody2D.velocity = new Vector2(0, 0);
			clear_staff();
		}

		//main input logic for clicking on an object
		if (Input.GetButton("Fire1")){
			float curr_time = Time.time;

			//debounce logic
			float diff_time = curr_time - prev_time;
			prev_time = curr_time;
			//skip logic if its within the debounce window
			if(diff_time > debounce_time){
				//main code here, clicking on a game object
				Ray mouseray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit = new RaycastHit();
				
				//determine if the ray collides with an object
				if(Physics.Raycast(mouseray, out hit, 100f)){
					Debug.DrawRay(mouseray.origin, mouseray.direction * 100, Color.green); 
					GameObject hit_obj = hit.collider.gameObject;
					if(hit_obj.name == "UI_Clear"){
						//this handles other buttons that doesn't define a speed or soundeffect
						//this is the clear button!
						clear_staff();
					} 
					else if (hit_obj.name == "UI_Play"){
						//start running the timer to iterate through the staff and chord arrays while applying velocity
						is_running = true;
						timer_update = true;
						beat_timer.Start();
					} 
					else {
						//these are all the objects that move and have sounds! phew

						//grab the sound effect attached to the game opject
						AudioClip note_sound = hit_obj.GetComponent<AudioSource>().clip;
						//play sound if it exists
						if(note_sound != null){
							AudioSource.PlayClipAtPoint(note_sound, new Vector3( 0, 0, 5));
						}
						// A double click is two presses within 0.3 s on the same item; pieces
						// already placed, tagged OnStaff, are not added again.
						if(diff_time < dbl_click_time && hit_obj.tag != "OnStaff"){
							//determine which function the object has
							string obj_tag = hit_obj.tag;
							switch(obj_tag) {
							case "Interval_Up":
								// Each row fills left to right and ignores further input once it
								// holds staff_cap entries, until it is cleared.
								if(staff_index < staff_cap){
									//insert the object into the staff
									beat_delta[staff_index] += IU_speed; 
									//duplicate the game object sound
									StaffPositions[staff_index].GetComponent<AudioSource>().clip = note_sound; 
									//duplicate the game object sprite
									StaffPositions[staff_index].GetComponent<SpriteRenderer>().sprite = hit_obj.GetComponent<SpriteRenderer>().sprite; 
									staff_index++; //use this variable to determine how long the beat data is
								}
								break;
							case "Interval_Down":
								if(staff_index < staff_cap){
									beat_delta[staff_index] += ID_speed;
									StaffPositions[staff_index].GetComponent<AudioSource>().clip = note_sound;
									StaffPositions[staff_index].GetComponent<SpriteRenderer>().sprite = hit_obj.GetComponent<SpriteRenderer>().sprite;
									staff_index++;
								}
								break;
							case "Interval_Straight":
								if(staff_index < staff_cap){
									beat_delta[staff_index] += IS_speed;
									StaffPositions[staff_index].GetComponent<AudioSource>().clip = note_sound;
									StaffPositions[staff_index].GetComponent<SpriteRenderer>().sprite = hit_obj.GetComponent<SpriteRenderer>().sprite;
									staff_index++;
								}

								break;
							case "Chord_Left":
								if(chord_index < staff_cap){
									beat_delta[chord_index] += CL_speed;
									ChordPositions[chord_index].GetComponent<AudioSource>().clip = note_sound;
									ChordPositions[chord_index].GetComponent<SpriteRenderer>().sprite = hit_obj.GetComponent<SpriteRenderer>().sprite;
									chord_index++;
								}
								break;
							case "Chord_Right":
								if(chord_index < staff_cap){
									beat_delta[chord_index] += CR_speed;
									ChordPositions[chord_index].GetComponent<AudioSource>().clip = note_sound;
									ChordPositions[chord_index].GetComponent<SpriteRenderer>().sprite = hit_obj.GetComponent<SpriteRenderer>().sprite;
									chord_index++;
								}
								break;
							case "Chord_Stay":
								if(chord_index < staff_cap){
									beat_delta[chord_index] += CS_speed;
									ChordPositions[chord_index].GetComponent<AudioSource>().clip = note_sound;
									ChordPositions[chord_index].GetComponent<SpriteRenderer>().sprite = hit_obj.GetComponent<SpriteRenderer>().sprite;
									chord_index++;
								}
								break;
							default:
								break;
							}//termination of switch statement case
						}//termination of if double click statement
					} //termination of else clicking
				}//termination of the ray collision bracket
				else{
					Debug.DrawRay(mouseray.origin, mouseray.direction * 100, Color.red); 
				}
			}//termination of the debounce statement
		}//termination of the mouse statement

	}

	private void clear_staff(){
		//helper function to clear the staffs and chords of gameobjects;
		for (int i = 0; i < staff_cap; i++){
			StaffPositions[i].GetComponent<AudioSource>().clip = null;
			StaffPositions[i].GetComponent<SpriteRenderer>().sprite = null;
			ChordPositions[i].GetComponent<AudioSource>().clip = null;
			ChordPositions[i].GetComponent<SpriteRenderer>().sprite = null;
			beat_delta[i] = new Vector2 (0f, 0f);
		}
		staff_index = 0;
		chord_index = 0;
	}

	void Update () {
	}
}
