// The start: does the engine's part for the game's scripts on the stand-in in stubs/UnityEngine.
// It builds the scenes "Intro" and "Level" in code, runs the frames and feeds mouse and keys.
// Run: dotnet run --project example -- Interval_Up Chord_Right Interval_Up Chord_Right UI_Play
using System;
using System.Linq;
using UnityEngine;

public static class Game {
	public static void Main(string[] args) {
		Open("Intro");
		while (Application.loadedLevelName == "Intro" && !Application.quitRequested) Step();
		Player_Script player = GameObject.Find("Player")?.GetComponent<Player_Script>();
		MouseBehavior rows = Camera.main?.GetComponent<MouseBehavior>();
		foreach (string arg in args.TakeWhile(a => InLevel())) {
			if (arg == "Escape") Press(KeyCode.Escape);
			else Click(arg, arg.StartsWith("UI_") ? 1 : 2);
		}
		if (rows != null) Console.WriteLine("staff: " + Row(rows.StaffPositions) + "\nchord: " + Row(rows.ChordPositions));
		for (float end = Time.time + 5; Time.time < end && InLevel();) Step();
		Console.WriteLine("victory: " + (player != null && player.victory_state) + (Application.quitRequested ? "; quit" : ""));
	}

	static bool InLevel() => Application.loadedLevelName == "Level" && !Application.quitRequested;

	// A fresh engine whose first frame loads the scene; its scripts start on the next frame.
	public static void Open(string scene) {
		Engine.Reset();
		Application.buildScene = Build;
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	public static void Build(string scene) {
		Console.WriteLine("scene " + scene + " loaded");
		Texture image = new Texture { name = "placeholder" };
		if (scene == "Intro") {
			Fader fader = new GameObject("Splash").AddComponent<Fader>();
			fader.image = image;
			fader.fadeTime = 1;
			fader.timeOnImage = 1;
			fader.loadGame = true;
			fader.loadScene = "Level";
			new GameObject("Intro").AddComponent<Intro_Script>();
			return;
		}
		GameObject player = Box("Player", 0, 0, 1, 1, false);
		player.AddComponent<Rigidbody2D>();
		Player_Script efforts = player.AddComponent<Player_Script>();
		efforts.effort_sounds = new[] { Clip("effort_1"), Clip("effort_2"), Clip("effort_3") };
		efforts.finish_sound = Clip("finish");
		Box("Finish_line", 2.3f, 2.3f, 1, 1, true);
		Box("Wall", -2, 0, 1, 4, false);

		GameObject main = Place("Main Camera", 0, 0, null);
		main.transform.position.z = -10;
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		Camera_Script follow = main.AddComponent<Camera_Script>();
		follow.Player = player;
		follow.Background = Place("Background", 0, 0, Art("Background", 16, 12));
		follow.UI_Overlay = Place("UI_Overlay", 0, -4.5f, Art("UI_Overlay", 16, 1));
		MouseBehavior mouse = main.AddComponent<MouseBehavior>();
		mouse.StaffPositions = Enumerable.Range(1, 4).Select(i => Piece("Staff" + i, i, -3, "OnStaff", null, null)).ToArray();
		mouse.ChordPositions = Enumerable.Range(1, 4).Select(i => Piece("Chord" + i, i, -4, "OnStaff", null, null)).ToArray();
		mouse.Player = player;
		mouse.fail_sound = Clip("fail");
		mouse.intro_clip = Clip("intro");
		FadeInLevel fade = main.AddComponent<FadeInLevel>();
		fade.image = image;
		fade.fadeTime = 1;
		fade.loadGame = true;
		fade.loadScene = "Intro";

		string[] pieces = { "Interval_Up", "Interval_Down", "Interval_Straight", "Chord_Left", "Chord_Right", "Chord_Stay" };
		for (int i = 0; i < pieces.Length; i++) Piece(pieces[i], i - 6, -4, pieces[i], Clip(pieces[i].ToLower()), Art(pieces[i], 1, 1));
		Piece("UI_Play", 5, -4, "UI", null, Art("UI_Play", 1, 1));
		Piece("UI_Clear", 6, -4, "UI", null, Art("UI_Clear", 1, 1));
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };
	static Sprite Art(string name, float width, float height) => new Sprite { name = name, size = new Vector2(width, height) };

	static GameObject Place(string name, float x, float y, Sprite sprite) {
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		if (sprite != null) o.AddComponent<SpriteRenderer>().sprite = sprite;
		return o;
	}

	// Something the mouse can hit, with the clip it plays.
	static GameObject Piece(string name, float x, float y, string tag, AudioClip clip, Sprite sprite) {
		GameObject o = Place(name, x, y, null);
		o.tag = tag;
		o.AddComponent<SpriteRenderer>().sprite = sprite;
		o.AddComponent<AudioSource>().clip = clip;
		o.AddComponent<Collider>();
		return o;
	}

	static GameObject Box(string name, float x, float y, float width, float height, bool trigger) {
		GameObject o = Place(name, x, y, null);
		Collider2D box = o.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = trigger;
		return o;
	}

	// One frame; every half second of game time, a line of what the game shows.
	public static void Step() {
		Engine.Frame();
		if (Time.frameCount % 25 != 0) return;
		Console.WriteLine($"t={Time.time:0.00} overlay={Overlay()?.ToString("0.00") ?? "-"} player={GameObject.Find("Player")?.transform.position} camera={Camera.main?.transform.position}");
	}

	public static void Run(float seconds) {
		for (float end = Time.time + seconds; Time.time < end && !Application.quitRequested;) Step();
	}

	// The alpha of the black overlay as drawn in the last frame, or null where none was drawn.
	public static float? Overlay() => GUI.draws.Where(d => d.texture is Texture2D).Select(d => (float?)d.color.a).LastOrDefault();

	public static string Row(GameObject[] row) => string.Join(" ", row.Select(o => o.GetComponent<SpriteRenderer>().sprite?.name ?? "-"));

	// The mouse over the object on screen, 0.15 s between presses, then 0.4 s idle.
	public static void Click(string name, int presses) {
		Camera view = Camera.main;
		Vector3 p = GameObject.Find(name).transform.position, c = view.transform.position;
		Input.mousePosition = new Vector3((1 + (p.x - c.x) / (view.orthographicSize * view.aspect)) * Screen.width / 2,
			(1 + (p.y - c.y) / view.orthographicSize) * Screen.height / 2, 0);
		for (int i = 0; i < presses; i++) {
			Run(i == 0 ? 0 : 0.15f);
			Input.buttons.Add("Fire1");
			Step();
			Input.buttons.Remove("Fire1");
		}
		Run(0.4f);
	}

	public static void Press(KeyCode key) {
		Input.keys.Add(key);
		Step();
	}
}
