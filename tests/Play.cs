using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the host on a data folder of its own, driven by the commands a user types.
/// </summary>
public class Play : IDisposable {

	public readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
	public readonly StringWriter output = new StringWriter();
	public Host host;

	public Play(bool android = false) {
		Start(android);
	}

	// A new start of the program: the engine's static state begins anew, as in a new process.
	public Play Start(bool android = false) {
		host = new Host(data, android, output);
		User.UserId = "default";
		return this;
	}

	public Play Do(params string[] commands) {
		foreach (string command in commands)
			host.Command(command);
		Assert.DoesNotContain("error:", output.ToString());
		return this;
	}

	public string Screen { get { return host.screen; } }

	public string Playing { get { return ((AudioSource)UnityEngine.Object.FindObjectOfType(typeof(AudioSource))).clip.name; } }

	public bool Shows(string name) {
		try {
			return host.Find(name) != null;
		} catch (ArgumentException) {
			return false;
		}
	}

	public string Text(string name) {
		return host.Find(name).GetComponent<UILabel>().text;
	}

	public string File(params string[] path) {
		return System.IO.File.ReadAllText(Folder(path));
	}

	public string Folder(params string[] path) {
		return Path.Combine(new[] { data }.Concat(path).ToArray());
	}

	/// <summary>
	/// A new profile at the guide screen.
	/// </summary>
	public Play NewUser(string name) {
		return Do("tap Start", "type NameInput " + name, "tap OK");
	}

	/// <summary>
	/// A new profile through the guide, avatar and feeling screens to the home screen.
	/// </summary>
	public Play Home(string name) {
		return NewUser(name).Do("tap Katy", "tap TutorialOK", "tap TutorialOK", "tap Done", "tap happy", "tap OK");
	}

	public void Dispose() {
		Directory.Delete(data, true);
	}
}
