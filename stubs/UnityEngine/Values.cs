// Stand-in for the Unity engine, not the engine: its value types, assets and static services, holding
// the state a host sets (screen, time, input, scene to build) and reads (GUI draws, quit).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
	}

	public struct Bounds {
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}

		public Vector3 extents => size * 0.5f;
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black => new Color(0, 0, 0, 1);
		public static Color green => new Color(0, 1, 0, 1);
		public static Color red => new Color(1, 0, 0, 1);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit {
		public Collider collider;
	}

	// Art is a blank placeholder: a name, and for a sprite its size in world units.
	public class Sprite : Object {
		public Vector2 size;
	}

	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		Color[] pixels;
		int width;

		public Texture2D(int width, int height) {
			this.width = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) {
			pixels[y * width + x] = color;
		}

		// Nothing to upload.
		public void Apply() {
		}
	}

	// The renderer's stand-in: each draw of the frame, with the colour it was drawn in.
	public static class GUI {
		public static Color color = new Color(1, 1, 1, 1);
		public static List<(Texture texture, Color color)> draws = new List<(Texture, Color)>();

		public static void DrawTexture(Rect position, Texture image) {
			draws.Add((image, color));
		}
	}

	public static class Debug {
		// An editor-only line: nothing to do.
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) {
		}
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Time {
		public static float time, deltaTime = 0.02f;
		public static int frameCount;
	}

	public enum KeyCode {
		Escape,
	}

	// What the host presses: buttons held until it lets go, keys down for one frame.
	public static class Input {
		public static HashSet<string> buttons = new HashSet<string>();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public static class Application {
		public static string loadedLevelName, levelToLoad;
		public static bool quitRequested;
		// The host builds the scene of a name; there are no scene files.
		public static Action<string> buildScene;

		public static void Quit() {
			quitRequested = true;
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) {
			levelToLoad = name;
		}
	}
}
