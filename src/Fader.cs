	using UnityEngine;

/// <summary>
/// A timed splash: fade from black, hold for timeOnImage, fade to black, then quit or load
/// loadScene.
/// </summary>
public class Fader : MonoBehaviour {

	public Texture image;				//Texture to show when the game first awakes
	public float fadeTime;				//How long should the image fade for?

	private float timer;				//Timer to tell us when to start fading
	private States myState;				//FSM of the image
	public float timeOnImage;			//How long should the image be on the screen before fading

	private Texture2D black;			//Black texture for the fading effect
	public bool closeGame;				//Should the game close at the end of the fade?

	public bool loadGame;				//Should the game load a new scene at the end of the fade?
	public string loadScene;			//The name of the scene we will also load

	private enum States			//FSM
	{
		fadingUp,
		none,
		fadingDown,
	}

	void Start () {
		myState = States.fadingDown;
		timer = fadeTime;
		black = new Texture2D(1,1);
		black.SetPixel(0,0,Color.black);
		black.Apply();
	}

	void Update () {			//every once in a while, decrease the timer and check if the timer is up
		timer -= Time.deltaTime;

		if (myState == States.fadingDown)
		{
			// The states are checked one after another in the same frame, so an expired timer can
			// move straight into the next state if that state's new timer is already negative.
			if (timer < 0)
			{
				timer = timeOnImage;
				myState = States.none;
			}
		}

		if (myState == States.none)
		{
			if (timer < 0)
			{
				// A zero or negative fadeTime makes the fade-up finish on the next frame, and the
				// division below goes to infinity or NaN.
				timer = fadeTime;
				myState = States.fadingUp;
			}
		}

		if (myState == States.fadingUp)
		{
			// Nothing leaves fadingUp, so once the timer expires the load repeats each frame until
			// the scene is replaced.
			if (timer < 0)
			{
				if (closeGame)
				{
					Application.Quit();
				}
				if (loadGame)
				{
					Application.LoadLevel(loadScene);
				}
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}

	void OnGUI () {
		Rect pos = new Rect(0,0,Screen.width,Screen.height);		//fade away to black starting from an amount of seconds
		GUI.DrawTexture(pos,image);

		if (myState == States.fadingDown)
		{
			//fade down (2,0)
			GUI.color = new Color(1,1,1,timer / fadeTime);
			GUI.DrawTexture(pos, black);
			GUI.color = new Color(1,1,1,1);
		}

		if (myState == States.fadingUp)
		{
			//fade up
			GUI.color = new Color(1,1,1,1 - (timer / fadeTime));
			GUI.DrawTexture(pos, black);
			GUI.color = new Color(1,1,1,1);
		}
	}
}
