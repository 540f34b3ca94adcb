// Stand-in for the game engine's player loop (UnityEngine): scenes, the frame loop with one fixed
// step of 0.02 s a frame, messages by name, coroutines, time, input, application and screen. What
// a player would see is printed, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static TextWriter output = Console.Out;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static string levelToLoad;
		static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frameCount;
		static string hovered;
		static bool clicked;

		public static void Log(string line) => output.WriteLine(line);

		// Prefabs are kept out of the scene: they are only copied by Instantiate.
		public static GameObject Prefab(GameObject root)
		{
			foreach (Transform child in root.transform) Prefab(child.gameObject);
			objects.Remove(root);
			return root;
		}

		// The mouse rests over the named object; a click sends OnMouseDown on the next frame.
		public static void Hover(string name) => hovered = name;
		public static void Click(string name) { hovered = name; clicked = true; }

		public static void Load(string name)
		{
			foreach (GameObject g in objects.ToArray()) g.Remove();
			routines.Clear();
			GUI.shown = null;
			Application.loadedLevelName = name;
			Log("loaded " + name);
			scenes[name]();
		}

		public static void Frame()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start", null);
			}
			if (Time.timeScale != 0) {
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			GameObject over = hovered == null ? null : GameObject.Find(hovered);
			if (over) {
				Send(over, "OnMouseOver", null);
				if (clicked) Send(over, "OnMouseDown", null);
			}
			clicked = false;
			Broadcast("Update");
			// yield return null waits a frame; yield return www waits until the request is done.
			foreach (var r in routines.ToArray().Where(r => r.frame != frameCount || r.routine.Current is WWW)) {
				(r.routine.Current as WWW)?.Wait();
				if (!r.owner || !r.routine.MoveNext()) routines.Remove(r);
			}
			Broadcast("OnGUI");
			objects.SelectMany(g => g.components.OfType<Renderer>()).ToList().ForEach(r => r.Show());
			foreach (Object o in destroyQueue) {
				if (o is GameObject g) g.Remove();
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			destroyQueue.Clear();
			if (levelToLoad != null) {
				string level = levelToLoad;
				levelToLoad = null;
				Load(level);
			}
			Time.time += Time.deltaTime;
			Input.pressed.Clear();
			frameCount++;
		}

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && !b.destroyed)) Call(b, method, null);
		}

		// Sends the message to every script on the object that has it; false when none has.
		internal static bool Send(GameObject target, string method, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray()) received |= Call(b, method, value);
			return received;
		}

		static bool Call(MonoBehaviour b, string method, object value)
		{
			if (!methods.TryGetValue((b.GetType(), method), out MethodInfo m)) {
				m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
				methods[(b.GetType(), method)] = m;
			}
			if (m == null) return false;
			try {
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine.MoveNext()) routines.Add((owner, routine, frameCount));
		}
	}

	public static class Time
	{
		public static float time;
		public static float timeScale = 1;
		public static float deltaTime => 0.02f * timeScale;
	}

	public static class Input
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		static readonly HashSet<string> held = new HashSet<string>();

		// Stand-in: the host's keys; a pressed key is down for the next frame only.
		public static void Press(string key) => pressed.Add(key);
		public static void Hold(string key) => held.Add(key);
		public static void Release(string key) => held.Remove(key);

		public static bool GetKey(string key) => pressed.Contains(key) || held.Contains(key);
		public static bool GetKeyDown(string key) => pressed.Contains(key);
		public static bool GetButton(string button) => GetKey(button);
		public static bool anyKey => pressed.Count + held.Count > 0;
		public static bool anyKeyDown => pressed.Count > 0;
	}

	public static class Application
	{
		public static string loadedLevelName;

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) => Engine.levelToLoad = name;
		public static void OpenURL(string url) => Engine.Log("open " + url);

		public static void Quit()
		{
			Engine.Log("quit");
			Engine.quit = true;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
		public static bool showCursor = true;
	}

	public static class GUI
	{
		internal static Texture shown;

		public static void Label(Rect position, Texture image)
		{
			if (image != shown) Engine.Log("draw " + image);
			shown = image;
		}
	}
}
