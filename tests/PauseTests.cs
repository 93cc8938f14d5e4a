/*
 * The pause menu's jobs, run through the example host's level scene.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	[Fact]
	public void EscapeStopsTimeAndContinueResumes()
	{
		Host.Start("Nivel1");
		// Escape must draw the pause screen and set timeScale to 0.
		Assert.Contains("texture pausa_background", Host.Do("wait 5", "key escape"));
		Assert.Equal(0, Time.timeScale);
		// The Continue click must remove the pause screen and set timeScale back to 1.
		Assert.DoesNotContain("pausa_background", Host.Do("click 310 160", "wait 1"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ExitAsksThenLeavesForTheMainMenuWithTimeRunning()
	{
		Host.Start("Nivel1");
		Assert.Contains("texture pausa_salir", Host.Do("key escape", "click 310 410"));
		// Escape on the exit confirmation must go back to the pause menu with the exit button
		// focused.
		Assert.Contains("button salir_focus", Host.Do("key escape"));
		// Confirming must load MainMenu with no player left and time running.
		Assert.Contains("== MainMenu", Host.Do("click 310 410", "click 260 130", "wait 1"));
		Assert.Null(GameObject.FindWithTag("Player"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SaveRefusesAnEmptyNameWritesARecordAndDeleteRemovesIt()
	{
		Host.Start("Nivel1");
		// The click with the name empty must leave the save file exactly as Host.Start wrote it.
		Host.Do("key escape", "click 310 210", "click 110 510", "wait 1", "click 510 510");
		Assert.Equal("<Data>\n</Data>\n", Host.SaveFile);
		// Saving as Pepe must add a record holding the level name, profile and loading scene.
		Assert.Contains("label \"Pepe\"", Host.Do("text Pepe", "click 510 510"));
		Assert.Contains("<Name>Pepe</Name>\n<Level>EL DESEMBARCO</Level>", Host.SaveFile);
		Assert.Contains("<Player>1</Player>\n<Scene>Loading_Nivel1</Scene>", Host.SaveFile);
		// Selecting the record's row and clicking delete must remove it from the file.
		Host.Do("click 120 155", "click 335 510");
		Assert.DoesNotContain("Pepe", Host.SaveFile);
		// Return must save just as the accept button does.
		Host.Do("click 110 510", "wait 1", "text Ana", "key return");
		Assert.Contains("<Name>Ana</Name>", Host.SaveFile);
	}

	[Fact]
	public void LoadSendsTheRecordToGameControlAndItsLevelLoads()
	{
		Host.Start("Nivel1", Host.Record);
		// Picking the given record and loading must go through Loading_Nivel2 to Nivel2 and set
		// the profile to the record's 2.
		Assert.Contains("== Loading_Nivel2", Host.Do("key escape", "click 310 260", "click 120 155", "click 510 510"));
		Assert.Contains("== Nivel2", Host.Do("wait 110"));
		int[] player = new int[1];
		GameObject.FindWithTag("GameControl").SendMessage("GetSelected2", player);
		Assert.Equal(2, player[0]);
	}

	[Fact]
	public void RestartReloadsTheLevelThroughItsLoadingScene()
	{
		Host.Start("Nivel1");
		// Restart must go through the level's loading scene with time running again.
		Assert.Contains("== Loading_Nivel1", Host.Do("wait 50", "key escape", "click 310 360"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void OptionsSetTheVolumeAndQualityAndShowControls()
	{
		Host.Start("Nivel1");
		// The audio click must bring the volume to 0.
		Host.Do("key escape", "click 310 310", "click 310 210", "click 150 300");
		Assert.Equal(0, AudioListener.volume);
		Assert.Contains("button audio_focus", Host.Do("key escape"));
		// Two quality clicks must leave the level at Fastest.
		Host.Do("click 310 260", "click 155 305", "click 155 305");
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.Contains("texture mirar", Host.Do("key escape", "click 310 310", "click 30 260"));
	}
}
