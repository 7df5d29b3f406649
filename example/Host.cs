// The host's part, as Unity on the device would do it: the screen, the saved prefs, the scenes,
// the frame loop and the touches typed as commands.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// The screen point of the touch kept down by Hold, or null while nothing is held. Start also
	/// sets it to null, so a restart carries no touch over.
	/// </summary>
	static Vector2? held;

	/// <summary>Starts the game as the device does: 1024x768, touch input, the prefs file, the title scene.</summary>
	public static void Start(string prefsFile)
	{
		// A fixed size matters beyond the scenes: ToScreen flips y by Screen.height, and Show
		// rounds every box in these pixels.
		Screen.width = 1024;
		Screen.height = 768;
		PlayerPrefs.file = prefsFile;
		Engine.Reset();
		held = null;
		Scenes.Register();
		Engine.LoadLevel("Scena_enter");
		Frame();
	}

	/// <summary>
	/// Touches count y up from the bottom and GUI rects count down from the top. With 768 rows,
	/// (100, 50) becomes (100, 718).
	/// </summary>
	static Vector2 ToScreen(float x, float y) { return new Vector2(x, Screen.height - y); }

	static void Frame(params Touch[] touches)
	{
		// Input.next is refilled on each frame, so a touch given to one Frame is gone in the next
		// unless it is held.
		Input.next.Clear();
		Input.next.AddRange(touches);
		// The held touch is added as Stationary only on frames given no touches. The Began or
		// Moved frame of Hold and the frames of Tap therefore carry no second copy.
		if (held.HasValue && touches.Length == 0) Input.next.Add(new Touch(held.Value, TouchPhase.Stationary));
		Engine.Step();
	}

	/// <summary>A touch at (x, y) in GUI coordinates: it begins this frame and ends the next.</summary>
	public static void Tap(float x, float y)
	{
		Frame(new Touch(ToScreen(x, y), TouchPhase.Began));
		Frame(new Touch(ToScreen(x, y), TouchPhase.Ended));
	}

	public static void Hold(float x, float y)
	{
		Vector2 p = ToScreen(x, y);
		// The first Hold begins a touch, and each later one moves it to the new point within a
		// single frame.
		Frame(new Touch(p, held.HasValue ? TouchPhase.Moved : TouchPhase.Began));
		held = p;
	}

	public static void Release()
	{
		// With nothing held, no frame runs.
		if (!held.HasValue) return;
		Vector2 p = held.Value;
		// It is cleared before the frame, so frames after the Ended one, such as those of Wait,
		// stop repeating the touch.
		held = null;
		Frame(new Touch(p, TouchPhase.Ended));
	}

	public static void Wait(float seconds)
	{
		// The loop ends only as frames advance Time.time. The 1 ms slack keeps float rounding from
		// costing an extra frame, and a zero or negative wait runs no frame.
		for (float end = Time.time + seconds - 0.001f; Time.time < end; ) Frame();
	}

	static string Box(float x, float y, float w, float h)
	{
		// Each value is rounded on its own, so (10.4, 20.6, 80, 80) prints "10,21 80x80".
		return (int)Math.Round(x) + "," + (int)Math.Round(y) + " " + (int)Math.Round(w) + "x" + (int)Math.Round(h);
	}

	/// <summary>
	/// Joins the names from the root down, such as "CameraRelative/Player/player3d".
	/// </summary>
	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	/// <summary>The screen of the last frame, in GUI coordinates.</summary>
	public static string Show()
	{
		StringBuilder s = new StringBuilder("level " + Application.loadedLevelName + "\n");
		foreach (GUI.Call c in GUI.calls)
			s.Append(c.kind + " " + (c.kind == "texture" ? c.text : "\"" + c.text + "\"") + " " + Box(c.rect.x, c.rect.y, c.rect.width, c.rect.height) + "\n");
		Camera cam = Camera.main;
		foreach (GameObject go in Engine.objects)
		{
			if (!go) continue;
			GUITexture g = go.GetComponent<GUITexture>();
			if (g && g.enabled)
			{
				Rect r = g.screenRect;
				// screenRect counts from the bottom, so y is turned into the rect's top in GUI
				// terms. A y of 60 and a height of 80 on 768 rows prints 628.
				s.Append("guitexture " + go.name + " " + (g.texture ? g.texture.name : "") + " " + Box(r.x, Screen.height - r.y - r.height, r.width, r.height) + "\n");
			}
			Renderer renderer = go.GetComponent<Renderer>();
			if (cam && renderer && renderer.enabled)
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				// Only points in front of the camera (z above 0) and on the screen are listed.
				if (p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
					s.Append("object " + PathOf(go.transform) + " " + (int)Math.Round(p.x) + "," + (int)Math.Round(Screen.height - p.y) + "\n");
			}
		}
		return s.ToString();
	}

	public static void Main(string[] args)
	{
		Start("playerprefs.txt");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x = 0, y = 0;
			// Coordinates are parsed for every line. A "tap" or "hold" without exactly two numbers
			// falls through to the usage line.
			bool xy = w.Length == 3 && float.TryParse(w[1], out x) && float.TryParse(w[2], out y);
			if (w.Length == 0) continue;
			else if (w[0] == "quit") break;
			else if (w[0] == "tap" && xy) Tap(x, y);
			else if (w[0] == "hold" && xy) Hold(x, y);
			else if (w[0] == "release") Release();
			else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], out x)) Wait(x);
			else if (w[0] == "show") Console.Write(Show());
			else Console.WriteLine("commands: tap X Y | hold X Y | release | wait SECONDS | show | quit");
		}
	}
}
