/*
 * Base for the weapons: public fields hold the identifier, ownership, menu category, ammo style
 * and sound clips, and the abstract methods are the interface through which firing, reloading,
 * ammo pickups, zoom and HUD queries reach Springfield and Thompson.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour {

	public int id; // Weapon's identifier (so the program can distinguish between different weapons)
	public bool equiped; // True if the player has this weapon
	public string category; // Category it is to be assign in the scrolling menu
	public bool ammoClip; // True if this weapon use ammo for clips; flase if it use ammo by individual bullets 
	
	// Sounds
	public AudioClip[] shoot;
	public AudioClip reload;
	public AudioClip reload1;
	public AudioClip reload2;
	public AudioClip reload3;
	public AudioClip dryShoot;

	// Abstract
	public abstract void Fire ();
	public abstract void Reload ();
	public abstract int GetBulletsLeft ();
	public abstract int NeedReload ();
	public abstract int GetTotalBullets ();
	public abstract int GetPixelAmmo ();
	public abstract void SetAmmo (int pick);
	public abstract float[] GetParameters ();
	/// <summary>
	/// Springfield and Thompson return their zoom field, which is -1 for a weapon without a scope.
	/// </summary>
	public abstract float GetZoom ();

	void Start () {	
	}
	
	void Update () {		
	}
}
