/*
 * Test helper: starts a scene of the example host in a fresh folder with an empty Save/Save.xml
 * (or the records given) and runs typed commands as the example does; a setup given runs once the
 * scene is built and awake, before its first frame.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Host
{
	public const string Record = "<Name>Juan</Name>\n<Level>LA PLAYA</Level>\n<Date>01/01/2026</Date>\n<Player>2</Player>\n<Scene>Loading_Nivel2</Scene>\n";

	public static string Start(string scene, string records = "", Action setup = null)
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Save"));
		File.WriteAllText(Path.Combine(dir, "Save", "Save.xml"), "<Data>\n" + records + "</Data>\n");
		Directory.SetCurrentDirectory(dir);
		Engine.Reset();
		Scenes.Install();
		Engine.LoadLevel(scene);
		if (setup != null) setup();
		return Program.Run("wait 1");
	}

	/// <summary>Runs each command and returns every frame that they print.</summary>
	public static string Do(params string[] commands)
	{
		string all = string.Empty;
		foreach (string command in commands) all += Program.Run(command) + "\n";
		return all;
	}

	public static T Get<T>() where T : Component { return (T)UnityEngine.Object.FindObjectsOfType(typeof(T)).FirstOrDefault(); }

	public static bool Exists(string name) { return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Any(t => t.name == name); }

	public static string SaveFile { get { return File.ReadAllText("Save/Save.xml"); } }
}
