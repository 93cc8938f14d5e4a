/*
 * Stand-in for the host engine's immediate-mode GUI and its textures. Nothing is rendered: on the
 * repaint event each DrawTexture, Label, TextField, Button and scrollbar is written as one line
 * into Engine.screen. Button is true on a left mouse release inside its rect; the text field named
 * and focused with SetNextControlName and FocusControl takes typed characters and Backspace; the
 * scrollbar follows a left press inside it. Textures are blank placeholders with a name and size.
 */
using System.Globalization;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	/// <summary>A video clip: it only keeps its play state; its duration is set by whoever makes it.</summary>
	public class MovieTexture : Texture
	{
		public float duration;
		public bool loop;
		public bool isPlaying { get; private set; }
		public bool isReadyToPlay { get { return true; } }
		public AudioClip audioClip;

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Vector2 pixelOffset;
	}

	public class GUIStyle { }

	public class GUISettings
	{
		public Color selectionColor;
	}

	public class GUISkin
	{
		public GUISettings settings = new GUISettings();
	}

	public static class GUI
	{
		private static readonly GUISkin defaultSkin = new GUISkin();
		private static string nextControlName;
		private static string focusedControl;

		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;
		public static GUISkin skin = defaultSkin;

		internal static void Reset()
		{
			BeginOnGUI();
			depth = 0;
			focusedControl = null;
		}

		/// <summary>Each OnGUI call starts with the default colour, skin and enabled state.</summary>
		internal static void BeginOnGUI()
		{
			color = Color.white;
			enabled = true;
			skin = defaultSkin;
			nextControlName = null;
		}

		private static bool Repaint { get { return Event.current.type == EventType.Repaint; } }

		private static void Record(string line, Rect rect)
		{
			if (!Repaint) return;
			if (color.a < 1f) line += string.Format(CultureInfo.InvariantCulture, " alpha {0:0.00}", color.a);
			Engine.screen.Add(line + " " + rect);
		}

		private static string Name(Texture t) { return t == null ? "(none)" : t.name; }

		public static void DrawTexture(Rect position, Texture image) { Record("texture " + Name(image), position); }

		public static void Label(Rect position, string text) { Record("label \"" + text + "\"", position); }

		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }

		/// <summary>A click takes the event, as the engine does, so no later control sees it.</summary>
		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Record("button " + Name(image), position);
			Event e = Event.current;
			if (!enabled || e.type != EventType.MouseUp || e.button != 0 || !position.Contains(e.mousePosition)) return false;
			e.type = EventType.Used;
			return true;
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusControl(string name) { focusedControl = name; }

		public static string TextField(Rect position, string text, int maxLength)
		{
			bool focused = enabled && nextControlName != null && nextControlName == focusedControl;
			nextControlName = null;
			Event e = Event.current;
			if (focused && e.type == EventType.KeyDown)
			{
				if (e.keyCode == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
				else if (e.character >= ' ' && text.Length < maxLength) text += e.character;
			}
			Record("field \"" + text + "\"", position);
			return text;
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return TextField(position, text, maxLength); }

		/// <summary>A left press inside the bar moves the value to the pressed point, from
		/// leftValue at the left edge to rightValue at the right.</summary>
		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			Event e = Event.current;
			if (enabled && e.type == EventType.MouseDown && e.button == 0 && position.Contains(e.mousePosition))
			{
				value = leftValue + (e.mousePosition.x - position.x) / position.width * (rightValue - leftValue);
			}
			Record(string.Format(CultureInfo.InvariantCulture, "scrollbar {0:0.00}", value), position);
			return value;
		}
	}
}
