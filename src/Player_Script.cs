	/*
	 * Plays effort sounds in turn on each collision and, on entering the trigger named
	 * Finish_line, plays the finish sound and sets victory_state, which MouseBehavior reads when
	 * playback ends.
	 */
	using UnityEngine;

public class Player_Script : MonoBehaviour {
	public AudioClip[] effort_sounds;
	public AudioClip finish_sound;

	public bool victory_state;

	private int effort_index;
	private int effort_max_index;

	void Start () {
		effort_max_index = effort_sounds.Length;
	}

	void OnCollisionEnter2D(Collision2D other){
		AudioSource.PlayClipAtPoint(effort_sounds[effort_index], new Vector3(0, 0, -5));
		effort_index++;
		// Wraps to the first clip, so with three sounds the order is 0, 1, 2, 0.
		if(effort_index == effort_max_index){
			effort_index = 0;
		}
	}


	void OnTriggerEnter2D(Collider2D other){
		if(other.gameObject.name == "Finish_line"){
			AudioSource.PlayClipAtPoint(finish_sound, new Vector3(0, 0, -5));
			//set flag to victory state
			victory_state = true;

		}
	}

	void Update () {
	
	}

	void FixedUpdate () {
	}
}
