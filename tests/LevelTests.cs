/*
 * The jobs of enemies, allies and level rules, run through the example host's level scenes.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Looks up the object tagged Player and reads its HealthController on every call, so after a
	/// scene restart it reads the new player rather than one from an earlier scene.
	/// </summary>
	private static float Health { get { return GameObject.FindWithTag("Player").GetComponent<HealthController>().health; } }

	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(4)]
	[InlineData(5)]
	public void EachLevelsEnemySeesAndShootsThePlayer(int level)
	{
		Host.Start("Nivel" + level);
		// Holding Vertical at 1 walks the player forward into the enemy's view, and Vertical is
		// then set back to 0 so the player stands still while the enemy shoots. Health below 60
		// means shots landed, since DyingShowsTheDeathScreenAndReturnReloads sees health=60
		// printed after a reload.
		Host.Do("axis Vertical 1", "wait 700", "axis Vertical 0", "wait 200");
		Assert.True(Health < 60);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(5)]
	public void AnEnemyHitAgainAfterDeathIsCountedOnce(int level)
	{
		Host.Start("Nivel" + level);
		// The shot and the wait kill the enemy. The extra ApplyDamage of 100 then hits the same
		// dead enemy, and the count must stay at 0 instead of dropping once more.
		Host.Do("button Fire1", "wait 200");
		GameObject.FindWithTag("Enemy").SendMessage("ApplyDamage", 100f);
		Assert.Equal(0, Host.Get<Game_Control_5>().cantidad_Enemigos);
	}

	[Fact]
	public void TheVisionZoneShrinksAndRestoresEnemyVision()
	{
		Host.Start("Nivel1");
		// A restore with no cut before it, as an enemy that came after the cut receives.
		Host.Get<EnemyControl>().IncreasingEnemyVision();
		// The restore arrives with no earlier cut, yet sightDist must stay at 50.
		Assert.Equal(50, Host.Get<StaticEnemy>().sightDist);
		// Strafing left reaches the vision zone, and its log must appear. Strafing back right
		// leaves the zone, and the restore log must appear.
		Assert.Contains("log: disminuyo vision", Host.Do("axis Horizontal -1", "wait 700"));
		Assert.Contains("log: normalizo vision", Host.Do("axis Horizontal 1", "wait 150"));
	}

	[Fact]
	public void AStoppedSearchOrAnEndedChaseLeavesTheEnemyAsItWas()
	{
		Host.Start("Nivel2");
		AiLocomotion locomotion = Host.Get<StaticEnemyKnee>().GetComponent<AiLocomotion>();
		// PathToTarget starts right after StartSearch, which ends the search. A few frames later
		// rotationSpeed must read 4 again.
		locomotion.StartSearch(null);
		locomotion.PathToTarget(new Vector3(0, 0, 70), "Spot", true, n => { }, "correr");
		Host.Do("wait 5");
		Assert.Equal(4, locomotion.rotationSpeed);

		// The scene is rebuilt so nothing from the first path carries into the chase.
		Host.Start("Nivel2");
		locomotion = Host.Get<StaticEnemyKnee>().GetComponent<AiLocomotion>();
		int calls = 0;
		// The callback counts its calls, and ReachedEndOfPath ends the chase at once. It must have
		// run exactly once, and the enemy must stand at a z of about 80, not at the target's 60.
		locomotion.PathToEnemy(new Vector3(0, 0, 60), true, 3, n => calls++, "correr");
		locomotion.ReachedEndOfPath();
		Host.Do("wait 250");
		Assert.Equal(1, calls);
		Assert.InRange(locomotion.transform.position.z, 79.9f, 80.1f);
	}

	[Fact]
	public void TheAllyWalksItsWaypointsToTheLast()
	{
		Host.Start("Nivel1");
		Transform ally = GameObject.FindWithTag("Ally").transform;
		// One wait collects every frame into a single string, so the log and the frame-time label
		// can both be searched in it.
		string frames = Host.Do("wait 600");
		Assert.Contains("log: entro a la funcion Die", frames);
		Assert.Contains("text \"20.0ms 50.00FPS\"", frames);
		// The ally must end between z 19 and 21, the range the test takes as its last waypoint.
		Assert.InRange(ally.position.z, 19, 21);
	}

	[Fact]
	public void ShootingTheAllyFailsTheLevelAndReturnRestartsIt()
	{
		Host.Start("Nivel2");
		// The wait and the leftward Mouse X turn aim the player at the ally. Setting Mouse X back
		// to 0 stops the turn before the shot.
		Host.Do("wait 650", "axis Mouse X -1", "axis Mouse X 0");
		Assert.Contains("texture aliado_caido", Host.Do("button Fire1"));
		Assert.Equal(0, Time.timeScale);
		// Return must bring up a fresh Nivel2 frame header.
		Assert.Contains("== Nivel2 t=0.12", Host.Do("key return", "wait 5"));
	}

	[Fact]
	public void TheCountdownFailsTheLevelAndReturnRestarts()
	{
		Host.Start("Nivel1");
		// The trailing space keeps this match from hitting textures whose names only begin with
		// mision_fallida, such as mision_fallida1 or mision_fallida_molotov.
		Assert.Contains("texture mision_fallida ", Host.Do("wait 9100"));
		Assert.Equal(0, Time.timeScale);
		// After the restart the countdown field must read 02:59 again.
		Assert.Contains("field \"02:59\"", Host.Do("key return", "wait 5"));
	}

	[Fact]
	public void LeavingTheZoneWarnsThenFailsTheMission()
	{
		Host.Start("Nivel1");
		// Walking backward out of the zone first shows the warning. More time out of the zone then
		// shows mision_fallida1.
		Assert.Contains("texture volver_a_la_zona", Host.Do("axis Vertical -1", "wait 1200"));
		Assert.Contains("texture mision_fallida1", Host.Do("wait 450"));
		// The axis is set back to 0 before return, so the restarted level does not begin with the
		// player still walking backward.
		Assert.Contains("== Nivel1 t=0.02", Host.Do("axis Vertical 0", "key return"));
	}

	[Fact]
	public void TheFirstExitOpensOnceItsObjectivesAreMet()
	{
		Host.Start("Nivel1");
		// The shot kills the enemy, and the strafes right and back left meet the remaining
		// objectives. Walking forward then reaches the exit.
		Host.Do("button Fire1", "wait 150", "axis Horizontal 1", "wait 850", "axis Horizontal -1", "wait 850", "axis Horizontal 0");
		Assert.Contains("== Loading_Nivel2", Host.Do("axis Vertical 1", "wait 3300"));
	}

	[Fact]
	public void TheFirstExitWarnsOnlyWhileThePlayerIsWithinItsRadius()
	{
		Host.Start("Nivel1");
		// The player reaches the exit with the documents not yet taken. The short waits catch the
		// blinking warning frames.
		Assert.Contains("texture faltan_objetivos", Host.Do("button Fire1", "wait 150", "axis Vertical 1", "wait 3300", "axis Vertical 0", "wait 20", "wait 20", "wait 20", "wait 20"));
		// A short step back leaves the radius, and none of the later frames may show the warning.
		Assert.DoesNotContain("texture faltan_objetivos", Host.Do("axis Vertical -1", "wait 100", "axis Vertical 0", "wait 20", "wait 20", "wait 20", "wait 20"));
		// The player walks back and strafes right, which takes the documents, yet the exit must
		// not open because the player is away from it.
		string taken = Host.Do("axis Vertical -1", "wait 3200", "axis Vertical 0", "axis Horizontal 1", "wait 850");
		Assert.False(Host.Exists("Documentos"));
		Assert.DoesNotContain("Loading_Nivel2", taken);

		// As when Awake finds no player: the distance is still measured from the exit.
		Host.Start("Nivel1", "", () => Host.Get<Final_Nivel>().player = null);
		// With player set to null in setup, before the first frame, a short walk must not raise
		// the warning.
		Assert.DoesNotContain("texture faltan_objetivos", Host.Do("axis Vertical 1", "wait 50", "axis Vertical 0", "wait 20", "wait 20", "wait 20", "wait 20"));
	}

	[Fact]
	public void KillingTheEnemyTicksItsObjective()
	{
		Host.Start("Nivel2");
		string killed = Host.Do("button Fire1", "wait 200");
		// The objective label and its tick must both be drawn, at the positions matched here.
		Assert.Contains("label \"Abatir a los enemigos\" (590, 61", killed);
		Assert.Contains("texture objetivo_cumplido (570, 63", killed);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void TheFourthExitOpensOnceTheDocumentsAreTaken(int side)
	{
		Host.Start("Nivel4");
		// The run strafes to one side, walks forward to the exit, then strafes back the other way.
		// Only the run that starts to the right (side 1) may load Loading_Nivel5.
		string frames = Host.Do("axis Horizontal " + side, "wait 850", "axis Horizontal 0", "axis Vertical 1", "wait 3300", "axis Vertical 0", "axis Horizontal " + -side, "wait 850");
		Assert.Equal(side == 1, frames.Contains("== Loading_Nivel5"));
	}

	[Fact]
	public void TheFourthExitMeasuresWhereThePlayerIsNow()
	{
		// Setup moves the player to z 200 before the first frame. The next line moves it again to
		// (50, 0, 0), so the exit must judge the player's present spot.
		Host.Start("Nivel4", "", () => GameObject.FindWithTag("Player").transform.position = new Vector3(0, 0, 200));
		GameObject.FindWithTag("Player").transform.position = new Vector3(50, 0, 0);
		string frames = Host.Do("wait 50");
		// At the new spot the documents are taken, but the exit must still stay shut.
		Assert.False(Host.Exists("Documentos"));
		Assert.DoesNotContain("== Loading_Nivel5", frames);
	}

	[Fact]
	public void AnExitRefusesThePlayerWithObjectivesMissing()
	{
		Host.Start("Nivel2");
		Host.Do("button Fire1", "wait 150", "axis Vertical 1", "wait 3300");
		// These short waits run after the player reaches the exit with objectives missing. The
		// warning must show in them, and Nivel3 must not load.
		string blinking = Host.Do("wait 20", "wait 20", "wait 20", "wait 20");
		Assert.Contains("texture faltan_objetivos", blinking);
		Assert.DoesNotContain("== Nivel3", blinking);
	}

	[Fact]
	public void TheHealthKitCompletesItsObjective()
	{
		Host.Start("Nivel5");
		Host.Do("axis Horizontal 1", "wait 700");
		// Strafing right reaches the kit, which must tick objective 0.
		Assert.True(Host.Get<Panel_Objectivos>().cumplido[0]);
	}

	[Fact]
	public void KillingTheLastEnemyMovesOnToTheNextLevel()
	{
		Host.Start("Nivel4");
		Assert.Contains("== Nivel5", Host.Do("button Fire1", "wait 300"));
	}

	[Fact]
	public void ShootingTheWarehouseBurnsItAndOpensTheDoor()
	{
		Host.Start("Nivel3");
		// The shot must replace Almacen with an instantiated Almacen_quemado(Clone), tick
		// objective 2, start the door animation and remove CheckMolotov.
		Host.Do("button Fire1", "wait 5");
		Assert.False(Host.Exists("Almacen"));
		Assert.True(Host.Exists("Almacen_quemado(Clone)"));
		Assert.True(Host.Get<Panel_Objectivos>().cumplido[2]);
		Assert.True(Host.Get<Puerta>().GetComponentInChildren<Animation>().IsPlaying("Puerta_nivel3"));
		Assert.False(Host.Exists("CheckMolotov"));
	}

	[Fact]
	public void LosingTheMolotovBeforeTheFireFailsTheMissionAndStopsTheSound()
	{
		Host.Start("Nivel3");
		// Strafing right loses the molotov before any fire. The mission fails, time stops and the
		// ambient sound stops.
		Assert.Contains("texture mision_fallida_molotov", Host.Do("axis Horizontal 1", "wait 1000"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Host.Get<Stop_Sound>().audio.isPlaying);
		Assert.Contains("== Nivel3 t=0.02", Host.Do("axis Horizontal 0", "key return"));
		// The restarted level must bring back the unburnt warehouse.
		Assert.True(Host.Exists("Almacen"));
	}

	[Fact]
	public void TheRadarMarksAnObjectiveUntilItIsDone()
	{
		Host.Start("Nivel2");
		Assert.Equal("Documentos", GameObject.FindWithTag("Objective").name);
		Host.Get<Panel_Objectivos>().ObjetivoCumplido(0);
		// The wait lets a frame run after objective 0 is ticked, and then no object may carry the
		// Objective tag.
		Host.Do("wait 1");
		Assert.Null(GameObject.FindWithTag("Objective"));
	}

	[Fact]
	public void TheLandingSoldierRunsTakesCoverAndCrouchesAtTheEnd()
	{
		Host.Start("Nivel1");
		Transform soldier = Host.Get<Desembarco>().transform;
		// Partway along the run the soldier must already be crouching. After another stretch it
		// must stand between z 9 and 10.
		Host.Do("wait 350");
		Assert.True(soldier.GetComponentInChildren<Animation>().IsPlaying("agacharse"));
		Host.Do("wait 350");
		Assert.InRange(soldier.position.z, 9, 10);
	}
}
