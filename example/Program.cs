// The start: loads scene 0, then runs the commands on standard input, one a line (README.md).
using System;
using System.Globalization;
using System.Linq;
using SmoothMoves;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Load(0);
		string line;
		// Reads until input ends or a command makes the game quit; the quit check comes first, so
		// no line is read after a quit.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
	}

	// Runs one command line; the tests drive the game through it too.
	public static void Command(string line)
	{
		// Runs of spaces give no empty words, so a blank or all-space line ends at the return
		// below.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Every word after the command becomes a number, and one that does not parse becomes 0; a
		// command given fewer numbers than it reads throws when it indexes past n.
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
		switch (w[0])
		{
			case "wait":
				// Seconds become frames at 60 a second, rounded: "wait 2.5" runs 150 frames and
				// "wait 0.017" runs one, since 1.02 rounds to 1. The loop stops early once Run
				// reports a quit.
				for (int i = 0; i < Math.Round(n[0] * 60) && Run(); i++) { }
				break;
			case "tap":
				// The press and the release land on two frames because Frame clears both flags
				// after each one. The position is never cleared, so it stays for later frames. No
				// release is sent if the press made the game quit.
				Input.mousePosition = new Vector3(n[0], n[1], 0);
				Input.mouseDown = true;
				if (Run())
				{
					Input.mouseUp = true;
					Run();
				}
				break;
			case "swipe":
				// A touch that lasts one frame.
				Input.touches = new[] { new Touch { position = new Vector2(n[0], n[1]), deltaPosition = new Vector2(n[2], n[3]) } };
				Run();
				break;
			case "key":
				// A name that is not a KeyCode member makes Enum.Parse throw.
				Input.key = Enum.Parse<KeyCode>(w[1]);
				Run();
				break;
			case "show":
				Show(w[1]);
				break;
			case "prefs":
				// PlayerPrefs.values is a sorted dictionary, so the pairs print in key order.
				Console.WriteLine(string.Join(" ", PlayerPrefs.values.Select(p => p.Key + "=" + string.Format(CultureInfo.InvariantCulture, "{0}", p.Value))));
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
		}
	}

	// One frame; false once the game asked to quit.
	static bool Run()
	{
		Application.Frame();
		if (Application.quitRequested) Console.WriteLine("quit");
		return !Application.quitRequested;
	}

	/// <summary>
	/// Prints one line; each part after position and scale appears only when the object has that
	/// component or has children, and alpha is the _Color alpha clamped to 0..1.
	/// </summary>
	static void Show(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Console.WriteLine(name + ": not found");
			return;
		}
		Renderer r = go.renderer;
		TextMesh text = go.GetComponent<TextMesh>();
		BoneAnimation anim = go.GetComponent<BoneAnimation>();
		AudioSource audio = go.GetComponent<AudioSource>();
		Transform t = go.transform;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: position {1} scale {2}{3}{4}{5}{6}{7}", name, t.position, t.localScale,
			r == null ? "" : " visible " + r.enabled + string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", Math.Clamp(r.material.GetColor("_Color").a, 0, 1)),
			text == null ? "" : " text \"" + text.text + "\"",
			anim == null ? "" : " clip " + (anim.playing ?? "none"),
			audio == null ? "" : " audio enabled " + audio.enabled + " playing " + audio.isPlaying,
			t.childCount == 0 ? "" : " children " + string.Join(", ", Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Select(c => c.name + (c.renderer != null && !c.renderer.enabled ? " (hidden)" : "")))));
	}
}
