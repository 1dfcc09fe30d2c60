// Stand-in for the Unity engine (UnityEngine): screen, camera, time, input, saved prefs, level loading and
// the frame. The host (example/) sets the input for one frame and calls Application.Frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
		public static ScreenOrientation orientation;
	}

	// Orthographic, size 5, at z = -10.
	public class Camera
	{
		public static Camera main = new Camera();
		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3((position.x / (Screen.width / 2f) - 1) * halfWidth, (position.y / (Screen.height / 2f) - 1) * orthographicSize, -10 + position.z);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime = 1f / 60;
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		// For the host: this frame's input, cleared after it.
		public static bool mouseDown, mouseUp;
		public static KeyCode? key;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButtonDown(int button) { return mouseDown; }
		public static bool GetMouseButtonUp(int button) { return mouseUp; }
		public static bool GetKeyDown(KeyCode k) { return key == k; }
	}

	// In memory; 0 for a missing key.
	public static class PlayerPrefs
	{
		// For the host.
		public static SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// For the host: takes the object out of the scene and keeps it as a prefab under its name.
		public static void Register(GameObject prefab)
		{
			GameObject.scene.Remove(prefab);
			prefabs[prefab.name] = prefab;
		}

		public static Object Load(string path)
		{
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	public static class Debug
	{
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public static class Application
	{
		public static bool isEditor = false;
		// For the host: its scene builder, given the index being loaded.
		public static System.Action<int> builder;
		public static int loadedLevel = -1;
		public static bool quitRequested;
		private static int pending = -1;

		public static void LoadLevel(int index) { pending = index; }
		public static void Quit() { quitRequested = true; }

		// For the host: one frame: a pending load, Start for new behaviours, Update, OnGUI; then time moves on.
		public static void Frame()
		{
			if (pending >= 0)
			{
				loadedLevel = pending;
				pending = -1;
				GameObject.scene.RemoveAll(g => !g.kept);
				builder(loadedLevel);
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (string message in new[] { "Update", "OnGUI" })
			{
				foreach (MonoBehaviour b in Behaviours())
				{
					if (GameObject.scene.Contains(b.gameObject)) b.Send(message);
				}
			}
			Time.time += Time.deltaTime;
			Input.mouseDown = Input.mouseUp = false;
			Input.key = null;
			Input.touches = new Touch[0];
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}
	}
}
