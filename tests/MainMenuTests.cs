/*
 * The main menu's jobs, run through the example host's MainMenu scene.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void KeysMoveTheFocusAndTheQuitPopupQuits()
	{
		// Host.Start returns the first frame, and in it the new-game button must have focus with
		// this rectangle.
		Assert.Contains("button nueva_partida_focus (300, 200, 200, 40)", Host.Start("MainMenu"));
		Assert.Contains("button cargar_partida_focus", Host.Do("key downarrow"));
		// The click opens the exit popup, and return then confirms it, which must set
		// Engine.quitRequested.
		string popup = Host.Do("click 310 410");
		Assert.Contains("texture exit_popup", popup);
		Host.Do("key return");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void ProfileGoesToGameControlAndAnEmptyNameIsRefused()
	{
		Host.Start("MainMenu");
		Assert.Contains("texture perfil1", Host.Do("click 310 210"));
		Assert.Contains("texture perfil2", Host.Do("key rightarrow"));
		// Return with the name still empty must leave the accept button disabled.
		Assert.Contains("button ident_aceptar_disable", Host.Do("key return"));
		int[] player = new int[1];
		// GetSelected2 writes the chosen profile into a one-element array, and after the right
		// arrow it must hold 2.
		GameObject.FindWithTag("GameControl").SendMessage("GetSelected2", player);
		Assert.Equal(2, player[0]);
		Assert.Contains("== MainMenu", Host.Do("click 510 510"));
	}

	[Fact]
	public void NewGamePlaysTheCampaignVideoThenTheFirstLevel()
	{
		Host.Start("MainMenu");
		// The clicks pick a profile and accept it, the text command types a name, and the last
		// click confirms. The campaign video must then play.
		string video = Host.Do("click 310 210", "click 550 520", "wait 1", "text Juan", "click 510 510", "wait 2");
		Assert.Contains("video intro1", video);
		Assert.Contains("== Nivel1", Host.Do("wait 350"));
	}

	[Fact]
	public void LoadIsDisabledUntilARecordIsPicked()
	{
		Host.Start("MainMenu", Host.Record);
		string list = Host.Do("click 310 260");
		Assert.Contains("button cargar_cargar_disable", list);
		Assert.Contains("label \"LA PLAYA\"", list);
		Assert.Contains("== MainMenu", Host.Do("click 510 510"));
		// Clicking the record's row must give the load button focus, where it was disabled before.
		Assert.Contains("cargar_cargar_focus", Host.Do("click 120 185"));
		Assert.Contains("== Loading_Nivel2", Host.Do("click 510 510"));
		Assert.Contains("== Nivel2", Host.Do("wait 110"));

		// No file yet, or one that ends before </Data>.
		foreach (string file in new[] { null, "<Data>\n" + Host.Record })
		{
			// Setup runs after the scene is awake and before its first frame. It either deletes
			// the save file or writes one that has no closing tag.
			Host.Start("MainMenu", "", () => { if (file == null) File.Delete("Save/Save.xml"); else File.WriteAllText("Save/Save.xml", file); });
			list = Host.Do("click 310 260", "wait 1");
			Assert.DoesNotContain("error:", list);
			// The list must open without an error, and it shows the record only when a file
			// exists.
			Assert.Equal(file != null, list.Contains("label \"LA PLAYA\""));
		}
	}

	[Fact]
	public void OptionsSetTheQualityAndShowControlsAndCredits()
	{
		Host.Start("MainMenu");
		Host.Do("click 310 310", "click 310 260", "click 155 305");
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		// This second run starts from Good, so reaching Fastest does not depend on the level the
		// run starts at.
		Host.Start("MainMenu", "", () => QualitySettings.currentLevel = QualityLevel.Good);
		Host.Do("click 310 310", "click 310 260", "click 155 305");
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Host.Start("MainMenu");
		Assert.Contains("texture mirar", Host.Do("click 310 310", "click 310 310", "click 30 260"));
		Host.Start("MainMenu");
		Assert.Contains("video creditos_video", Host.Do("click 310 360"));
	}

	[Fact]
	public void ReturnOrEscapeOnTheCreditsLeaveForTheMainScreenAndStayThere()
	{
		foreach (string key in new[] { "return", "escape" })
		{
			Host.Start("MainMenu");
			string back = Host.Do("click 310 360", "key " + key, "wait 5");
			// Only the frames after the last header are checked, so the main screen must still be
			// shown once the wait ends.
			Assert.Contains("texture menu_background", back.Substring(back.LastIndexOf("== ")));
			Assert.DoesNotContain("texture perfil1", back);
			Assert.DoesNotContain("texture exit_popup", back);
		}
	}

	[Fact]
	public void TheLoadingScreenMovesItsDotUntilTheLevelIsLoaded()
	{
		Assert.Contains("texture point_lit (455, 510", Host.Start("Loading_Nivel3"));
		// Each step of 25 waits must move the lit dot 9 pixels to the right, and the next stretch
		// must load Nivel3.
		Assert.Contains("texture point_lit (464, 510", Host.Do("wait 25"));
		Assert.Contains("texture point_lit (473, 510", Host.Do("wait 25"));
		Assert.Contains("== Nivel3", Host.Do("wait 50"));
	}
}
