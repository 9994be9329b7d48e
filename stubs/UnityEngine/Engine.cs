// Stand-in for Unity's UnityEngine services: Time, Input, Screen, Application, Debug, Gizmos, Camera,
// Renderer, Animation and AudioSource. The host sets the screen, the paths and the keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>Stand-in only: the host presses a key for the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }

		internal static void EndFrame() { down.Clear(); }
	}

	/// <summary>The host sets the screen's size and density.</summary>
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320;
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		IPhonePlayer
	}

	public static class Application
	{
		public static string dataPath = ".";
		public static string persistentDataPath = ".";
		public static string streamingAssetsPath = ".";
		public static int targetFrameRate = -1;

		public static bool isEditor { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXEditor; } }

		/// <summary>Loads the scene the host registered under that name at the end of this frame.</summary>
		public static void LoadLevel(string name) { Player.QueueLevel(name, false); }

		public static void LoadLevelAdditive(string name) { Player.QueueLevel(name, true); }

		/// <summary>Writes a blank PNG of the screen's size beside dataPath a frame later.</summary>
		public static void CaptureScreenshot(string filename)
		{
			string path = Path.Combine(dataPath, "..", filename);
			new GameObject("ScreenCapture").AddComponent<Capture>().path = path;
		}

		sealed class Capture : MonoBehaviour
		{
			public string path;

			void Update()
			{
				File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
				Destroy(gameObject);
			}
		}

		static byte[] BlankPng(int width, int height)
		{
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true)) {
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) {
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BigEndian(chunk, 0, data.Length);
			for (int i = 0; i < 4; i++) {
				chunk[4 + i] = (byte)type[i];
			}
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++) {
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++) {
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			BigEndian(chunk, data.Length + 8, (int)~crc);
			s.Write(chunk, 0, chunk.Length);
		}

		static void BigEndian(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		/// <summary>Pauses the editor; the stand-in only says so.</summary>
		public static void Break() { Console.WriteLine("Debug.Break"); }
	}

	/// <summary>Writes each line the editor would draw.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Console.WriteLine(string.Format("Gizmos line {0} -> {1} {2}", from, to, color));
		}

		public static void DrawRay(Vector3 from, Vector3 direction) { DrawLine(from, from + direction); }
	}

	/// <summary>An orthographic view along +z around the camera's position.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		/// <summary>Only set while a camera renders, which never happens here.</summary>
		public static Camera current { get { return null; } }

		public static Camera[] allCameras
		{
			get { return Player.Objects.Where(go => go.active).Select(go => go.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray(); }
		}

		float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 at = transform.position;
			return new Vector3(at.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
				at.y + (position.y - Screen.height / 2f) * UnitsPerPixel, at.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public sealed class Animation : Behaviour
	{
		public bool isPlaying;

		public bool Play()
		{
			isPlaying = true;
			return true;
		}
	}

	public sealed class AudioClip : Object
	{
		public readonly float length;

		/// <summary>Stand-in only: a silent clip of that length.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays a clip for the clip's length of game time, without sound.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		float endsAt = -1;
		float pausedLeft;

		public bool isPlaying { get { return endsAt > Time.time; } }

		public void Play()
		{
			if (clip != null) {
				endsAt = loop ? float.MaxValue : Time.time + (pausedLeft > 0 ? pausedLeft : clip.length);
				pausedLeft = 0;
			}
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			endsAt = Math.Max(endsAt, Time.time + oneShot.length);
		}

		public void Pause()
		{
			pausedLeft = isPlaying && !loop ? endsAt - Time.time : 0;
			endsAt = -1;
		}

	}
}
