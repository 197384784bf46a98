/*
 * Drives the game from text. The constructor points the persistent data path at a folder, picks
 * the platform, hooks Load into Engine.loader and loads the Startup screen. Each Command line then
 * taps, types, submits, drags, waits or lists objects, and afterwards runs frames through Settle.
 * Load sets the screen name and the loaded flag that Settle reads, so a screen loaded during a
 * frame gets one more frame to start. Find looks for objects among those Describe reports, in the
 * depth-first order Active yields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part: loads each screen as its scene would, runs the frames, and takes a user's
/// taps as typed commands.
/// </summary>
public class Host {

	readonly TextWriter output;
	/// <summary>
	/// Set by Load and cleared by Settle before each frame; if it is true after a frame, that frame
	/// loaded a screen.
	/// </summary>
	bool loaded;

	public string screen;

	public Host(string dataPath, bool android, TextWriter output) {
		this.output = output;
		// CreateDirectory returns the folder even when it already exists, so a rerun on the same
		// DATA folder keeps its saved profiles.
		Application.persistentDataPath = Directory.CreateDirectory(dataPath).FullName;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		// Hooked in before any screen is requested.
		Engine.loader = Load;
		Application.LoadLevel("Startup");
		// Runs the Startup screen's first frame, and runs more frames for as long as each frame
		// loads a further screen.
		Settle();
	}

	void Load(string name) {
		screen = name;
		loaded = true;
		output.WriteLine("screen: " + name);
		Screens.Build(name);
	}

	// One frame, and one more after each that loads a screen, so that the new screen has started.
	void Settle() {
		// If every frame loads another screen, this loop keeps going.
		do {
			loaded = false;
			Engine.Frame(0.1f);
		} while (loaded);
	}

	public void Command(string line) {
		// The line is split on single spaces, so words stay as typed. An empty line gives one
		// empty word, which falls through to the unknown-command error.
		string[] words = line.Trim().Split(' ');
		// Every command except wait runs one settle pass afterwards, even when the command failed.
		int frames = 1;
		try {
			switch (words[0]) {
			case "tap":
				// The rest of the line is the name, so names with spaces work, such as a label's
				// text.
				GameObject go = Find(string.Join(" ", words.Skip(1)));
				// Climbs to the nearest ancestor that has an OnClick method, so a tap on a label
				// or sprite reaches the button that holds it.
				while (go != null && !Tappable(go))
					go = go.transform.parent == null ? null : go.transform.parent.gameObject;
				if (go == null)
					throw new ArgumentException("nothing to tap there");
				// SendMessage calls OnClick on each script of that object that has one.
				go.SendMessage("OnClick");
				break;
			case "type":
				UIInput input = Find(words[1]).GetComponent<UIInput>();
				// The onChange delegates are run by hand next; setting the value does not run them
				// here.
				input.value = string.Join(" ", words.Skip(2));
				EventDelegate.Execute(input.onChange);
				break;
			case "submit":
				EventDelegate.Execute(Find(words[1]).GetComponent<UIInput>().onSubmit);
				break;
			case "drag":
				GameObject surface = Find(words[2]);
				// The returned item, not the one found, is the one moved and dropped.
				UIDragDropItem item = Find(words[1]).GetComponent<UIDragDropItem>().StartDragging();
				// Optional words 3 and 4 set the local x and y before the drop. For example, drag
				// dog Background 10 20 drops at (10, 20).
				if (words.Length > 4)
					item.transform.localPosition = new Vector3(float.Parse(words[3]), float.Parse(words[4]));
				item.StopDragging(surface);
				break;
			case "wait":
				// Converts seconds to frames at 0.1 s each. wait 1.5 gives Round(15.0) = 15 settle
				// passes; wait 0 gives none.
				frames = (int)Math.Round(float.Parse(words[1]) * 10);
				break;
			case "show":
				output.WriteLine(screen);
				// Prints one line per shown object, in Active's depth-first order, which is the
				// order NAME#N counts in.
				foreach (GameObject shown in Shown())
					output.WriteLine("  " + shown.name + " " + Describe(shown));
				break;
			default:
				throw new ArgumentException("unknown command " + words[0]);
			}
		} catch (Exception e) {
			// The error is printed and the frames still run, so one bad line does not end the
			// input stream.
			output.WriteLine("error: " + e.Message);
		}
		for (int i = 0; i < frames; i++)
			Settle();
	}

	/// <summary>
	/// An object by its name, else by its label's text or its sprite's name; NAME#N is the Nth in
	/// show's order. Objects that show nothing are found by name last.
	/// </summary>
	public GameObject Find(string name) {
		int n = 1;
		// A # splits off an index only after the first character and only when a number follows
		// it. Start#2 becomes name Start with n = 2, while Name#x stays a whole name with n = 1.
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
			name = name.Substring(0, hash);
		else
			n = 1;
		// Searches by name first, then by label text or sprite name, then for any active object by
		// name even if it shows nothing. Each step runs only when the step before it matched
		// nothing.
		List<GameObject> found = Shown().Where(go => go.name == name).ToList();
		if (found.Count == 0)
			found = Shown().Where(go => Names(go).Contains(name)).ToList();
		if (found.Count == 0)
			found = Active(Engine.Roots).Where(go => go.name == name).ToList();
		if (found.Count < n)
			throw new ArgumentException("no object " + name);
		return found[n - 1];
	}

	/// <summary>
	/// Yields an active object, then its active children depth first. An inactive object hides its
	/// whole subtree, as the prefab holder does.
	/// </summary>
	static IEnumerable<GameObject> Active(IEnumerable<GameObject> objects) {
		foreach (GameObject go in objects.Where(o => o.activeSelf)) {
			yield return go;
			foreach (GameObject child in Active(Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject)))
				yield return child;
		}
	}

	static IEnumerable<GameObject> Shown() {
		// ToList takes a snapshot, so a command sees the objects as they were before it acts.
		return Active(Engine.Roots).Where(go => Describe(go) != "").ToList();
	}

	static IEnumerable<string> Names(GameObject go) {
		UILabel label = go.GetComponent<UILabel>();
		UI2DSprite sprite = go.GetComponent<UI2DSprite>();
		// Either entry can be null; Contains with a non-null name simply does not match it.
		return new[] { label == null ? null : label.text, sprite == null || sprite.sprite2D == null ? null : sprite.sprite2D.name };
	}

	static bool Tappable(GameObject go) {
		// Counts a public or non-public instance OnClick, found by reflection on each component's
		// type.
		return go.GetComponents<Component>().Any(c => c.GetType().GetMethod("OnClick", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null);
	}

	/// <summary>
	/// An empty result means the object shows nothing, which keeps it out of Shown. A label adds a
	/// part even when its text is empty.
	/// </summary>
	static string Describe(GameObject go) {
		List<string> parts = new List<string>();
		UILabel label = go.GetComponent<UILabel>();
		UI2DSprite sprite = go.GetComponent<UI2DSprite>();
		SkeletonAnimation skeleton = go.GetComponent<SkeletonAnimation>();
		if (label != null)
			parts.Add("\"" + label.text + "\"");
		if (sprite != null && sprite.enabled && sprite.sprite2D != null)
			parts.Add("sprite " + sprite.sprite2D.name);
		if (skeleton != null)
			parts.Add("animation " + skeleton.AnimationName);
		if (go.GetComponent<UIInput>() != null)
			parts.Add("input");
		if (Tappable(go))
			parts.Add("tap");
		if (go.GetComponent<UIDragDropItem>() != null)
			parts.Add("drag");
		return string.Join(" ", parts);
	}
}
