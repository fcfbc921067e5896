	using UnityEngine;

/// <summary>
/// Draws a full-screen image with a black overlay whose alpha follows the timer. Unlike Fader, it
/// never leaves a fade by itself; fade_in and fade_out restart the timer from outside.
/// </summary>
public class FadeInLevel : MonoBehaviour {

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

	/// <summary>
	/// Black starts opaque and clears over fadeTime.
	/// </summary>
	public void fade_in(){
		timer = fadeTime;
		myState = States.fadingDown;
	}

	/// <summary>
	/// Black darkens over fadeTime, and when the timer runs out the quit or scene load below runs.
	/// </summary>
	public void fade_out(){
		timer = fadeTime;
		myState = States.fadingUp;
	}

	void Update () {			//every once in a while, decrease the timer and check if the timer is up
		timer -= Time.deltaTime;

		if (myState == States.fadingUp)
		{
			// The timer keeps falling after zero, so LoadLevel is called again every frame until
			// the scene changes.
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
			// GUI.color is shared by later GUI calls, so it is put back to opaque white.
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
