using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The stand-in engine's state is static: one test at a time, each from Engine.Reset (in Game.Open).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	// The beat timer fires on the thread pool, which the test host's own waits can use up while the
	// test's thread sleeps between frames: a late beat would lose its step.
	static GameTests() {
		ThreadPool.SetMinThreads(16, 16);
	}

	static List<string> Sounds() => AudioSource.played.Select(c => c.name).ToList();
	static Transform Player() => GameObject.Find("Player").transform;

	// The level, past the first 0.3 s so that the first press is not taken for a double click.
	static MouseBehavior Level() {
		Game.Open("Level");
		Game.Run(0.4f);
		return Camera.main.GetComponent<MouseBehavior>();
	}

	static Fader Splash(float seconds) {
		Game.Open("Intro");
		Fader fader = GameObject.Find("Splash").GetComponent<Fader>();
		fader.fadeTime = seconds;
		fader.timeOnImage = seconds;
		return fader;
	}

	// The game as it is played

	[Fact]
	public void Splash_fades_in_holds_fades_out_then_loads_Level() {
		Splash(0.2f);
		List<float?> alphas = new List<float?>();
		while (Application.loadedLevelName == "Intro" && Time.time < 2) {
			Game.Step();
			alphas.Add(Game.Overlay());
		}
		int hold = alphas.IndexOf(null), back = alphas.FindIndex(hold, a => a != null);
		Assert.True(alphas[0] > 0.85f && alphas[hold - 1] < 0.15f && back - hold >= 9, string.Join(" ", alphas));
		Assert.Equal(alphas.Take(hold).OrderByDescending(a => a), alphas.Take(hold));
		Assert.Equal(alphas.Skip(back).OrderBy(a => a), alphas.Skip(back));
		Assert.True(alphas.Last() > 0.95f);
		Assert.Equal("Level", Application.loadedLevelName);
	}

	[Fact]
	public void Intro_object_outlives_the_load_of_Level() {
		Splash(0.1f);
		Game.Run(0.5f);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Intro"));
		Assert.Null(GameObject.Find("Splash"));
	}

	// Composing
	[Fact]
	public void Double_clicks_fill_the_rows_and_UI_Clear_empties_them() {
		MouseBehavior mouse = Level();
		Game.Click("Interval_Up", 2);
		Game.Click("Chord_Right", 2);
		Assert.Equal("Interval_Up - - -", Game.Row(mouse.StaffPositions));
		Assert.Equal("Chord_Right - - -", Game.Row(mouse.ChordPositions));
		Assert.Equal("interval_up", mouse.StaffPositions[0].GetComponent<AudioSource>().clip.name);
		Assert.Equal("chord_right", mouse.ChordPositions[0].GetComponent<AudioSource>().clip.name);
		Game.Click("UI_Clear", 1);
		Assert.Equal("- - - -", Game.Row(mouse.StaffPositions));
		Assert.Equal("- - - -", Game.Row(mouse.ChordPositions));
		Assert.Null(mouse.StaffPositions[0].GetComponent<AudioSource>().clip);
	}

	// Level fade and Playing: a win, beat by beat, then the fade back to Intro.
	[Fact]
	public void Level_fades_in_and_a_win_fades_out_to_Intro() {
		Game.Open("Level");
		Game.Step();
		float? opening = Game.Overlay();
		Game.Run(0.4f);
		Assert.True(opening > 0.95f && Game.Overlay() < 0.65f);
		foreach (string piece in new[] { "Interval_Up", "Chord_Right", "Interval_Up", "Chord_Right" }) Game.Click(piece, 2);
		Game.Click("UI_Play", 1);
		Vector3 first = Player().position;
		Assert.InRange(first.x, 0.7f, 1.1f);
		Assert.Equal(first.x, first.y);
		Assert.DoesNotContain("finish", Sounds());
		Game.Run(0.8f);
		Assert.InRange(Player().position.x, 2, 2.6f);
		Assert.InRange(Player().position.y, 2, 2.6f);
		Assert.True(Player().GetComponent<Player_Script>().victory_state);
		Assert.Contains("finish", Sounds());
		List<float?> alphas = new List<float?>();
		while (Application.loadedLevelName == "Level" && Time.time < 8) {
			Game.Step();
			alphas.Add(Game.Overlay());
		}
		Assert.Contains(alphas, a => a > 0.3f && a < 0.7f);
		Assert.True(alphas.Last() > 0.95f);
		Assert.Equal("Intro", Application.loadedLevelName);
	}

	// Camera: it follows, stops at the lower bound, which lies UI_Overlay's height (1) below the
	// Background's edge rule (-6 + 5 = -1), and stays put when static.
	[Fact]
	public void Camera_follows_stops_below_the_edge_by_the_overlay_and_stays_when_static() {
		Level();
		Transform view = Camera.main.transform;
		Game.Click("Interval_Down", 2);
		Game.Click("Interval_Down", 2);
		Game.Click("UI_Play", 1);
		Assert.True(Player().position.y < -0.5f);
		Assert.Equal(Player().position.y, view.position.y);
		Assert.Equal(-10, view.position.z);
		Game.Run(0.8f);
		Assert.True(Player().position.y < -2.1f);
		Assert.Equal(-2, view.position.y, 3);
		Camera.main.GetComponent<Camera_Script>().toggle_static = true;
		Game.Run(0.7f);
		Assert.Equal(0, Player().position.y);
		Assert.Equal(-2, view.position.y, 3);
	}

	// Player: each run into the Wall fails back to the start; the effort sounds go in turn and wrap.
	[Fact]
	public void Running_into_the_wall_plays_the_effort_sounds_in_turn_and_fails() {
		MouseBehavior mouse = Level();
		for (int run = 0; run < 4; run++) {
			Game.Click("Chord_Left", 2);
			Game.Click("UI_Play", 1);
			Game.Run(1);
			Assert.Equal(run + 1, Sounds().Count(s => s == "fail"));
		}
		Assert.Equal(new[] { "effort_1", "effort_2", "effort_3", "effort_1" }, Sounds().Where(s => s.StartsWith("effort")));
		Assert.Equal(0, Player().position.x);
		Assert.Equal(0, Player().GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal("- - - -", Game.Row(mouse.ChordPositions));
	}

	// MouseBehavior

	[Fact]
	public void Single_clicks_and_double_clicks_on_a_slot_only_play_the_clip() {
		MouseBehavior mouse = Level();
		Game.Click("Interval_Down", 1);
		Game.Click("Interval_Down", 1);
		Assert.Equal(2, Sounds().Count(s => s == "interval_down"));
		Assert.Equal("- - - -", Game.Row(mouse.StaffPositions));
		Game.Click("Interval_Down", 2);
		Game.Click("Staff1", 2);
		Assert.Equal(6, Sounds().Count(s => s == "interval_down"));
		Assert.Equal("Interval_Down - - -", Game.Row(mouse.StaffPositions));
	}

	[Fact]
	public void A_full_row_takes_no_fifth_piece() {
		MouseBehavior mouse = Level();
		for (int i = 0; i < 5; i++) Game.Click("Chord_Stay", 2);
		Assert.Equal("Chord_Stay Chord_Stay Chord_Stay Chord_Stay", Game.Row(mouse.ChordPositions));
	}

	[Fact]
	public void Playing_empty_rows_fails_on_the_first_beat() {
		Level();
		Game.Click("UI_Play", 1);
		Game.Run(0.4f);
		Assert.Contains("fail", Sounds());
		Assert.Equal(0, Player().position.y);
	}

	// Fader and FadeInLevel

	[Fact]
	public void Escape_quits_from_the_splash_and_from_the_level() {
		foreach (string scene in new[] { "Intro", "Level" }) {
			Game.Open(scene);
			Game.Run(0.1f);
			Assert.False(Application.quitRequested);
			Game.Press(KeyCode.Escape);
			Assert.True(Application.quitRequested);
		}
	}

	[Fact]
	public void Splash_with_closeGame_quits_instead_of_loading() {
		Fader fader = Splash(0.1f);
		fader.closeGame = true;
		fader.loadGame = false;
		Game.Run(1);
		Assert.True(Application.quitRequested);
		Assert.Equal("Intro", Application.loadedLevelName);
	}
}
