// The program's start: does the engine's part for the scripts. It builds each scene's objects in
// code, runs the frame loop and turns typed lines into input; what a player would see is printed.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The first argument picks the scene, Splash when none is given. An unknown name prints the
	/// registered names and ends the run before any scene starts. After that, each console line is
	/// one command, read until quit is set or input closes.
	/// </summary>
	public static void Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Splash";
		// Registration has to come first, because the name check reads Engine.scenes.
		Scenes.Register();
		if (!Engine.scenes.ContainsKey(scene)) {
			Engine.Log("scenes: " + string.Join(", ", Engine.scenes.Keys));
			return;
		}
		Start(scene);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
	}

	public static void Start(string scene)
	{
		// Register only assigns entries by key, so running it again replaces the same entries, and
		// Start also works when called without Main.
		Scenes.Register();
		// Clears the quit flag, the hovered object and the time scale, so each run begins the same
		// way whatever an earlier scene left behind.
		Engine.quit = false;
		Engine.Hover(null);
		Time.timeScale = 1;
		Engine.Load(scene);
	}

	// frames N · key K · hold K · release K · hover NAME · click NAME · look NAME · quit
	public static void Command(string line)
	{
		// The line is split at its first space only, so "look Main Camera" gives the command look
		// and the name Main Camera. A blank line gives the single word "".
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
			// A count that is not a number skips this case and falls through to the help text. A
			// zero or negative count runs no frame, and a frame that sets quit stops the remaining
			// frames.
			case "frames" when int.TryParse(arg, out int count):
				for (int i = count; i > 0 && !Engine.quit; i--) Engine.Frame();
				break;
			case "key": Input.Press(arg); break;
			case "hold": Input.Hold(arg); break;
			case "release": Input.Release(arg); break;
			case "hover": Engine.Hover(arg); break;
			case "click": Engine.Click(arg); break;
			case "look": Look(arg); break;
			case "quit": Engine.quit = true; break;
			case "": break;
			default: Engine.Log("commands: frames N, key K, hold K, release K, hover NAME, click NAME, look NAME, quit"); break;
		}
	}

	/// <summary>
	/// Prints the object's world transform, then its direct children, then one line for each other
	/// component with its public fields and properties. GameObject.Find returns only active
	/// objects, so an inactive one is reported as missing.
	/// </summary>
	static void Look(string name)
	{
		GameObject found = GameObject.Find(name);
		if (!found) {
			Engine.Log("no object " + name);
			return;
		}
		Transform t = found.transform;
		Engine.Log($"{name}: position {t.position} rotation {t.rotation.eulerAngles} parent {(t.parent ? t.parent.name : "none")} active {found.active}");
		foreach (Transform child in t) Engine.Log($"  child {child.name}: position {child.position} rotation {child.rotation.eulerAngles}");
		foreach (Component c in found.GetComponents(typeof(Component)).Where(c => c is not Transform)) {
			// A property is listed only when it is declared below Component, so Behaviour's
			// enabled appears but Component's own gameObject, transform and name do not. Indexed
			// properties are dropped, since reading them needs an index.
			var values = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
				.Select(f => f.Name + "=" + Show(f.GetValue(c)))
				.Concat(c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
					.Where(p => p.DeclaringType.IsSubclassOf(typeof(Component)) && p.GetIndexParameters().Length == 0)
					.Select(p => p.Name + "=" + Show(p.GetValue(c))));
			Engine.Log("  " + c.GetType().Name + ": " + string.Join(", ", values));
		}
	}

	/// <summary>
	/// Strings are quoted with newlines escaped so each component stays on one line. Collections
	/// show only their count, so a three-element array prints [3].
	/// </summary>
	static string Show(object value) => value switch {
		null => "null",
		string s => "\"" + s.Replace("\n", "\\n") + "\"",
		ICollection items => "[" + items.Count + "]",
		_ => value.ToString(),
	};
}
