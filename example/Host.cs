using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part that the scripts don't do: loads the scenes, runs the frames and turns the
/// commands of standard input into input, as the engine's input and event systems do.
/// </summary>
public static class Host
{
	/// <summary>Clears the engine (PlayerPrefs too, unless keepPrefs), registers the scenes and loads the first.</summary>
	public static void Start (string scene, bool keepPrefs = false)
	{
		Engine.Reset(!keepPrefs);
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Frame();
	}

	/// <summary>Runs one command line; returns what it prints, or null for quit.</summary>
	public static string Run (string line)
	{
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		switch (a[0])
		{
			case "wait": Wait(F(a[1])); return "";
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); return "";
			case "mouse":
				if (a.Length >= 5) Mouse(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])));
				else Mouse(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[1]), F(a[2])));
				return "";
			case "click": return Click(a[1]) ? "" : "no active button " + a[1];
			case "toggle": return Toggle(a[1]) ? "" : "no active toggle " + a[1];
			case "slide": return Slide(a[1], F(a[2])) ? "" : "no active slider " + a[1];
			case "show": return Show();
			case "quit": return null;
			default: return "unknown command: " + a[0];
		}
	}

	static float F (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Wait (float seconds) { Engine.Run(seconds); }

	public static void Key (KeyCode k)
	{
		Input.PressKey(k);
		Engine.Frame();
		Input.ReleaseKey(k);
		Engine.Frame();
	}

	/// <summary>Button 0 goes down at from, moves to to over a few frames, and is released there.</summary>
	public static void Mouse (Vector2 from, Vector2 to)
	{
		Input.PressMouse(0, from);
		Engine.Frame();
		const int steps = 6;
		for (int i = 1; i <= steps && from != to; i++)
		{
			Input.MoveMouse(Vector2.Lerp(from, to, i / (float)steps));
			Engine.Frame();
		}
		Input.ReleaseMouse(0);
		Engine.Frame();
	}

	static T Find<T> (string name) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);
	}

	/// <summary>Clicks the active, interactable button of that name, as the event system does.</summary>
	public static bool Click (string name)
	{
		Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name && x.IsInteractable() && OnShownCanvas(x));
		if (b == null) return false;
		b.onClick.Invoke();
		Engine.Frame();
		return true;
	}

	/// <summary>A disabled canvas neither draws nor takes clicks.</summary>
	static bool OnShownCanvas (Component c)
	{
		Canvas canvas = c.GetComponentInParent<Canvas>();
		return canvas == null || canvas.enabled;
	}

	public static bool Toggle (string name)
	{
		UnityEngine.UI.Toggle t = Find<UnityEngine.UI.Toggle>(name);
		if (t == null) return false;
		t.isOn = !t.isOn;
		Engine.Frame();
		return true;
	}

	public static bool Slide (string name, float value)
	{
		Slider s = Find<Slider>(name);
		if (s == null) return false;
		s.value = value;
		Engine.Frame();
		return true;
	}

	/// <summary>The scene's name, every active Text as "name: text", and the head's cell and direction.</summary>
	public static string Show ()
	{
		var sb = new StringBuilder("scene: " + SceneManager.GetActiveScene().name);
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && OnShownCanvas(t)))
			sb.Append("\n" + t.name + ": " + t.text);
		if (moveHead.instance != null)
		{
			Vector3 p = moveHead.instance.transform.position;
			iVector3 d = moveHead.instance.getNextDirection();
			sb.Append(string.Format(CultureInfo.InvariantCulture, "\nhead: cell ({0}, {1}) direction ({2}, {3})",
				Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.z), d.x, d.z));
		}
		return sb.ToString();
	}
}
