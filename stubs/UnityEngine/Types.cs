// Stand-in for the Unity engine's value types, platform, assets, audio, camera and colliders: the
// bookkeeping only; nothing is drawn, played or decoded.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0), one = new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z = 0) {
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero = new Vector2(0, 0);

		public Vector2(float x, float y) {
			this.x = x; this.y = y;
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x; this.y = y; this.width = width; this.height = height;
		}

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color black = new Color(0, 0, 0);

		public Color(float r, float g, float b, float a = 1) {
			this.r = r; this.g = g; this.b = b; this.a = a;
		}
	}

	public static class Mathf {
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
	}

	public static class Time {
		public static float time;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { AspectFill }
	public enum TextureFormat { RGB24 }

	public static class Application {
		public static string persistentDataPath;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		// Takes effect at the end of the frame, as in the engine.
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
	}

	public static class Handheld {
		/// <summary>
		/// Only logs the path, unlike Unity, which plays the movie on handheld devices.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) {
			Debug.Log("movie: " + path);
		}
	}

	public static class Resources {
		public static void UnloadUnusedAssets() { }
	}

	public static class Screen {
		/// <summary>
		/// Fixed sizes here, unlike Unity, where they follow the display.
		/// </summary>
		public static int width = 1024, height = 768;
	}

	public class Texture2D : Object {
		public byte[] data;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		/// <summary>
		/// Decodes nothing and returns true for any bytes, unlike Unity, which decodes PNG or JPG
		/// data and returns false when it cannot.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return true; }
		public void Apply() { }
	}

	public class Sprite : Object {
		public Texture2D texture;

		/// <summary>
		/// Ignores rect and pivot, unlike Unity.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { texture = texture };
		}
	}

	public class AudioClip : Object {
		public float length = 1;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		float endTime = -1;

		public bool isPlaying { get { return clip != null && Time.time < endTime; } }
		public void Play() { endTime = Time.time + (clip == null ? 0 : clip.length); }
		public void Stop() { endTime = -1; }
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;

		/// <summary>
		/// Returns the first active camera, unlike Unity, which looks for one tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

		// An orthographic projection through the camera's position, size and rect.
		public Vector3 WorldToScreenPoint(Vector3 p) {
			float pixelWidth = rect.width * Screen.width, pixelHeight = rect.height * Screen.height;
			Vector3 c = transform.position;
			float x = rect.x * Screen.width + pixelWidth / 2 + (p.x - c.x) * pixelHeight / (2 * orthographicSize);
			float y = rect.y * Screen.height + pixelHeight / 2 + (p.y - c.y) * pixelHeight / (2 * orthographicSize);
			return new Vector3(x, y, p.z - c.z);
		}
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	public class RequireComponent : Attribute {
		public RequireComponent(Type type) { }
	}

	public class ExecuteInEditMode : Attribute {
	}
}

namespace UnityEngine.EventSystems {
}
