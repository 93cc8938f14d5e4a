/*
 * The player's jobs, run through the example host's level scenes.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// Looks the player up by tag on each use, so it follows the player of the present scene.
	/// </summary>
	private static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	private static int Rounds(string frames, string bullet)
	{
		// Counts only in the text after the last header, which is the last frame printed.
		string last = frames.Substring(frames.LastIndexOf("== "));
		// The space after the name stops longer texture names from matching. For example, a match
		// for bala_springfield must not count a texture named bala_springfield_x.
		return Regex.Matches(last, "texture " + bullet + " ").Count;
	}

	[Fact]
	public void WalkingThenRunningSpendsStaminaThatComesBack()
	{
		Host.Start("Nivel1");
		Host.Do("axis Vertical 1", "wait 50");
		// After a stretch of walking the player must stand at a z of about 3. Its footstep source
		// must have played a clip whose name starts with paso.
		Assert.InRange(Player.transform.position.z, 2.8f, 3.2f);
		Assert.StartsWith("paso", Player.GetComponent<SoundEffectController>().footAudioSource.lastOneShot.name);
		Host.Do("buttondown Run", "wait 50");
		// Running must move the player to a z of about 9 and spend energy.
		Assert.InRange(Player.transform.position.z, 8.6f, 9.4f);
		EnergyController energy = Player.GetComponent<EnergyController>();
		Assert.True(energy.energy < energy.maxEnergy);
		float tired = energy.energy;
		Host.Do("buttonup Run", "axis Vertical 0", "wait 100");
		// After releasing Run and stopping, energy must climb above the tired value.
		Assert.True(energy.energy > tired);
	}

	[Fact]
	public void FiringSpendsARoundKillsTheEnemyAndReloadRefills()
	{
		Host.Start("Nivel1");
		// One shot must leave four Springfield rounds drawn. The enemy dies after the wait.
		Assert.Equal(4, Rounds(Host.Do("button Fire1", "wait 5"), "bala_springfield"));
		Host.Do("wait 200");
		Assert.Equal(0, Host.Get<Game_Control_5>().cantidad_Enemigos);
		string reloaded = Host.Do("button Reload", "wait 200");
		// Reloading must bring the drawn rounds back to five, and the last frame's label must read
		// 4.
		Assert.Equal(5, Rounds(reloaded, "bala_springfield"));
		Assert.Contains("label \"4\"", reloaded.Substring(reloaded.LastIndexOf("== ")));
	}

	[Fact]
	public void ZoomSlowsTheAimAndWeaponsSwitch()
	{
		Host.Start("Nivel1");
		Host.Do("wait 100", "axis Mouse X 1", "axis Mouse X 0");
		// free is the yaw after one turn without zoom.
		float free = Player.transform.eulerAngles.y;
		Assert.Contains("texture mira_springfield", Host.Do("buttondown ZoomOrFire2", "wait 30"));
		Host.Do("axis Mouse X 1", "axis Mouse X 0");
		// The same turn made under zoom must add at least 0.1 degree but no more than half of
		// free.
		Assert.InRange(Player.transform.eulerAngles.y - free, 0.1f, free / 2);
		Assert.Contains("texture marco_colt45", Host.Do("buttonup ZoomOrFire2", "wait 30", "button Secondary", "wait 60"));
	}

	[Fact]
	public void MolotovAndGrenadeAreThrown()
	{
		Host.Start("Nivel1");
		WeaponList weapons = Host.Get<WeaponList>();
		// Index 5 of the weapon list holds the molotov and index 4 the grenade.
		CoctelMolotov molotov = (CoctelMolotov)weapons.list[5];
		Host.Do("wait 100", "button Complementary", "wait 60");
		int molotovs = molotov._totalMolotov;
		Host.Do("button Fire1", "wait 150");
		Assert.Equal(molotovs - 1, molotov._totalMolotov);
		Host.Do("axis Horizontal 1", "wait 1000", "axis Horizontal 0", "wait 60");
		GrenadeLob grenade = (GrenadeLob)weapons.list[4];
		int grenades = grenade._totalGrenade;
		Host.Do("button Fire1", "wait 150");
		Assert.Equal(grenades - 1, grenade._totalGrenade);
	}

	[Fact]
	public void AFirstWeaponTakenIsShown()
	{
		// Setup clears the held weapon and unequips the Springfield before the first frame. The
		// strafe to the right must then pick it up and draw its frame without an error.
		Host.Start("Nivel1", "", () => { WeaponList weapons = Host.Get<WeaponList>(); weapons.pos_p = -1; weapons.list[0].equiped = false; });
		string frames = Host.Do("axis Horizontal 1", "wait 200");
		Assert.DoesNotContain("error:", frames);
		Assert.Contains("texture marco_springfield", frames.Substring(frames.LastIndexOf("== ")));
	}

	[Fact]
	public void PickupsGiveWeaponAmmoAndHealthAndAreRemoved()
	{
		Host.Start("Nivel2");
		WeaponList weapons = Host.Get<WeaponList>();
		weapons.list[1].equiped = false;
		Host.Do("axis Horizontal 1", "wait 700");
		// The strafe must equip weapon 3, fill health to 100 and remove the kit, while the Colt
		// ammo pickup stays.
		Assert.True(weapons.list[3].equiped);
		Assert.Equal(100, Player.GetComponent<HealthController>().health);
		Assert.False(Host.Exists("Botiquin"));
		Assert.True(Host.Exists("Colt45_municion"));
	}

	[Fact]
	public void DyingShowsTheDeathScreenAndReturnReloads()
	{
		Host.Start("Nivel1");
		string death = Host.Do("axis Vertical 1", "wait 700", "axis Vertical 0", "wait 300");
		// Walking into the enemy's fire must bring health to 0 and show the fail screen.
		Assert.Equal(0, Player.GetComponent<HealthController>().health);
		Assert.Contains("texture mision_fallida", death);
		// Return must reload the level, whose frames must print health=60.
		Assert.Contains("health=60", Host.Do("key return", "wait 5"));
	}

	[Fact]
	public void AWeaponsRoundsShowAtOnceAfterASwitchOrAPickup()
	{
		Host.Start("Nivel1");
		string colt = Host.Do("button Secondary");
		// Switching to the Colt must draw its eight rounds at once, and its label must read 5.
		Assert.Equal(8, Rounds(colt, "bala_colt45"));
		Assert.Contains("label \"5\"", colt);
		// Taking the Thompson pickup must draw its 15 rounds.
		Assert.Equal(15, Rounds(Host.Do("axis Horizontal 1", "wait 350"), "bala_thompson"));
	}

	[Fact]
	public void ATakenPickupShowsItsMessageForTwoSeconds()
	{
		Host.Start("Nivel1");
		Assert.Contains("texture Thompson_pickup_mensaje", Host.Do("axis Horizontal 1", "wait 333"));
		Host.Do("axis Horizontal 0");
		// The message must vanish once its two seconds end.
		Assert.DoesNotContain("Thompson_pickup_mensaje", Host.Do("wait 100"));
	}

	[Fact]
	public void DeathStopsTheAmbientSound()
	{
		Host.Start("Nivel1");
		AudioSource ambient = Host.Get<Stop_Sound>().audio;
		Assert.True(ambient.isPlaying);
		Host.Do("axis Vertical 1", "wait 750");
		Assert.Equal(0, Player.GetComponent<HealthController>().health);
		// Death must stop the ambient sound while time keeps running.
		Assert.Equal(1, Time.timeScale);
		Assert.False(ambient.isPlaying);
	}

	[Fact]
	public void TheAllysBlobShadowStandsAboveIt()
	{
		Host.Start("Nivel1");
		Transform ally = GameObject.FindWithTag("Ally").transform;
		Host.Do("wait 600");
		// The shadow's position must equal the ally's position raised by exactly 8.246965, with no
		// tolerance.
		Assert.Equal(ally.position + Vector3.up * 8.246965f, ally.GetComponentInChildren<BlobShadowController>().transform.position);
	}
}
