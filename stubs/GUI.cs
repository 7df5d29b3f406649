// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI): each call of the frame is recorded
// for the host to print; Button is true in the frame in which a touch is released inside its rect.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public struct Call
		{
			public string kind, text;
			public Rect rect;
		}

		/// <summary>The calls of the last frame, origin top left.</summary>
		public static List<Call> calls = new List<Call>();

		public static GUISkin skin { get; set; }
		public static Color color { get; set; } = new Color(1, 1, 1, 1);

		internal static void BeginFrame() { calls = new List<Call>(); }
		static void Record(string kind, string text, Rect rect) { calls.Add(new Call { kind = kind, text = text, rect = rect }); }

		public static void Label(Rect position, string text) { Record("label", text, position); }
		public static void Box(Rect position, string text) { Record("box", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", image ? image.name : "", position); }
		public static bool Button(Rect position, string text)
		{
			Record("button", text, position);
			foreach (Touch t in Input.touches)
				if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) return true;
			return false;
		}
	}
}
