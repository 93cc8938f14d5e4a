/*
 * The example host: it does the engine's part for the game's code and no more. It builds the
 * scene named on the command line (see Scenes), then reads one command a line from standard
 * input, runs it through the engine stand-in's frame loop and prints what that frame shows:
 *   key NAME | keydown NAME | keyup NAME      a key (names such as return, escape, uparrow, a)
 *   button NAME | buttondown NAME | buttonup NAME   an input button (Fire1, Reload, Run...)
 *   axis NAME VALUE                            an input axis (Horizontal, Vertical, Mouse X...)
 *   move X Y | click X Y                       the mouse, in screen coordinates from the top left
 *   text STRING                                characters typed
 *   wait N                                     N frames with no input
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Install();
		Engine.LoadLevel(args.Length > 0 ? args[0] : "MainMenu");
		Print(Run("wait 1"));
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length > 0) Print(Run(line));
		}
		if (Engine.quitRequested) Console.WriteLine("quit");
	}

	/// <summary>Runs one command and returns the lines that its last frame shows.</summary>
	public static string Run(string command)
	{
		string[] parts = command.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1] : string.Empty;
		string[] words = arg.Split(' ');
		int frames = 1;
		switch (parts[0])
		{
			case "key": Input.PressKey(Input.ParseKey(arg)); Engine.Step(); Input.ReleaseKey(Input.ParseKey(arg)); break;
			case "keydown": Input.PressKey(Input.ParseKey(arg)); break;
			case "keyup": Input.ReleaseKey(Input.ParseKey(arg)); break;
			case "button": Input.PressButton(arg); Engine.Step(); Input.ReleaseButton(arg); break;
			case "buttondown": Input.PressButton(arg); break;
			case "buttonup": Input.ReleaseButton(arg); break;
			case "axis": Input.SetAxis(arg.Substring(0, arg.LastIndexOf(' ')), Number(words[words.Length - 1])); break;
			case "move": Input.MoveMouse(Number(words[0]), Number(words[1])); break;
			case "click":
				Input.MoveMouse(Number(words[0]), Number(words[1]));
				Engine.Step();
				Input.PressMouse(0);
				Engine.Step();
				Input.ReleaseMouse(0);
				break;
			case "text": Input.TypeText(arg); break;
			case "wait": frames = Math.Max(1, (int)Number(arg)); break;
			default: return "unknown command: " + command;
		}
		for (int i = 0; i < frames; i++) Engine.Step();
		return Frame();
	}

	private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	private static string Frame()
	{
		string header = "== " + Application.loadedLevelName + " t=" + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture);
		GameObject player = GameObject.FindWithTag("Player");
		HealthController health = player == null ? null : player.GetComponent<HealthController>();
		if (health != null) header += " health=" + health.health + " pos=" + player.transform.position;
		string text = header + Environment.NewLine + string.Join(Environment.NewLine, Engine.screen);
		if (Engine.messages.Count > 0) text += Environment.NewLine + string.Join(Environment.NewLine, Engine.messages);
		Engine.messages.Clear();
		return text;
	}

	private static void Print(string text) { Console.WriteLine(text); }
}
