/*
 * Stand-in for the host engine's Input, Event and KeyCode. The game reads keys, named buttons,
 * axes and the mouse; a host drives them with PressKey, ReleaseKey, PressButton, SetAxis,
 * MoveMouse, PressMouse and TypeText, which also queue the GUI events that OnGUI sees as
 * Event.current. Pressed and released flags last one frame.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public enum EventType
	{
		MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Used = 12,
		mouseUp = MouseUp, keyDown = KeyDown
	}

	public class Event
	{
		public static Event current = new Event { type = EventType.Repaint };

		public EventType type;
		public KeyCode keyCode;
		public char character;
		public int button;
		public Vector2 mousePosition;
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		private static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>();
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		private static float mouseX, mouseY;

		private static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
		{
			{ "return", KeyCode.Return }, { "enter", KeyCode.Return }, { "escape", KeyCode.Escape }, { "tab", KeyCode.Tab },
			{ "backspace", KeyCode.Backspace }, { "space", KeyCode.Space }, { "up", KeyCode.UpArrow },
			{ "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }
		};

		/// <summary>Bottom-left origin, as the engine gives it.</summary>
		public static Vector3 mousePosition { get; private set; }

		internal static Vector2 GuiMousePosition { get { return new Vector2(mousePosition.x, Screen.height - mousePosition.y); } }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }

		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }

		/// <summary>Axes set by the host; "Mouse X" and "Mouse Y" also get this frame's mouse move.</summary>
		public static float GetAxis(string name)
		{
			float value;
			axes.TryGetValue(name, out value);
			if (name == "Mouse X") value += mouseX;
			if (name == "Mouse Y") value += mouseY;
			return value;
		}

		public static bool GetMouseButton(int button) { return mouse[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		/// <summary>Key names as the engine writes them ("return", "up") or KeyCode names ("UpArrow").</summary>
		public static KeyCode ParseKey(string name)
		{
			KeyCode key;
			if (names.TryGetValue(name.ToLowerInvariant(), out key)) return key;
			if (Enum.TryParse(name, true, out key)) return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
			keysDown.Add(key);
			Queue(EventType.KeyDown, key, '\0', 0);
		}

		public static void ReleaseKey(KeyCode key)
		{
			keys.Remove(key);
			keysUp.Add(key);
			Queue(EventType.KeyUp, key, '\0', 0);
		}

		/// <summary>Each character arrives as a key-down event carrying it, as typed text does.</summary>
		public static void TypeText(string text)
		{
			foreach (char c in text) Queue(EventType.KeyDown, KeyCode.None, c, 0);
		}

		public static void PressButton(string name) { buttons.Add(name); buttonsDown.Add(name); }
		public static void ReleaseButton(string name) { buttons.Remove(name); }

		public static void SetAxis(string name, float value) { axes[name] = value; }

		/// <summary>Moves the pointer to x, y in GUI coordinates (top-left origin); the move also
		/// feeds the "Mouse X" and "Mouse Y" axes for this frame, a tenth of a unit per pixel.</summary>
		public static void MoveMouse(float x, float y)
		{
			Vector2 before = GuiMousePosition;
			mouseX += (x - before.x) * 0.1f;
			mouseY += (before.y - y) * 0.1f;
			mousePosition = new Vector3(x, Screen.height - y, 0);
		}

		public static void PressMouse(int button)
		{
			mouse[button] = true;
			mouseDown[button] = true;
			Queue(EventType.MouseDown, KeyCode.None, '\0', button);
		}

		public static void ReleaseMouse(int button)
		{
			mouse[button] = false;
			mouseUp[button] = true;
			Queue(EventType.MouseUp, KeyCode.None, '\0', button);
		}

		private static void Queue(EventType type, KeyCode key, char character, int button)
		{
			Engine.events.Add(new Event { type = type, keyCode = key, character = character, button = button, mousePosition = GuiMousePosition });
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			buttonsDown.Clear();
			Array.Clear(mouseDown, 0, 3);
			Array.Clear(mouseUp, 0, 3);
			mouseX = mouseY = 0;
		}

		internal static void Reset()
		{
			EndFrame();
			keys.Clear();
			buttons.Clear();
			axes.Clear();
			Array.Clear(mouse, 0, 3);
			mousePosition = Vector3.zero;
		}
	}
}
