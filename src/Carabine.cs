/*
 * Hitscan rifle: each shot casts one ray that pushes, damages and messages what it hits, spawns a
 * splat if the target has one, and uses one bullet. Ammo is the loaded clip plus spare whole
 * clips. The muzzle flash shows only in a shot's frame, and then the component disables itself
 * until the next shot.
 */
using UnityEngine;
using System;

public class Carabine : Weapon
{
	public Renderer muzzleFlashCarabine;
	
	public float range = 300.0f;
	public float fireRate = 0.5f;
	public float force = 20.0f;
	public float damage = 55.0f;
	
	public int maxClips = 4;
	public int bulletsPerClip = 15;
	public int clips = 4;
	
	public float reloadTime = 1.0f;
	
	public float zoom = -1; //Mira zoom comida

	// Internal variables
	[HideInInspector]
	public bool is_reload; //Controla si esta recargando
	int bulletsLeft;
	
	int pixelPerAmmo = 8;
	
	float m_LastFrameShot = -1;

	// Use this for initialization
	void  Start () {

		muzzleFlashCarabine.enabled = false;
				
		// The first clip is loaded from the spare pool, e.g. clips 4 becomes 3 with 15 bullets
		// loaded.
		if (clips > 0) 
		{
			bulletsLeft = bulletsPerClip;
			clips -= 1;
		}

	}
	
	// lateUpdate is called every frame after Update()
	void LateUpdate () 
	{
		if(muzzleFlashCarabine)
		{
			if(m_LastFrameShot == Time.frameCount)
			{
				
				muzzleFlashCarabine.transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.value * 360,Vector3.forward);
				muzzleFlashCarabine.enabled = true;
			}
			else
			{
				
				muzzleFlashCarabine.enabled = false;
				
				// Turning the component off stops LateUpdate running between shots; FireOneShot
				// turns it back on.
				enabled = false;
			}
		}
	}
	
	public override void Fire()
	{
			FireOneShot();
	}
	
	void FireOneShot()
	{
		// Declare a raycast hit to store informatio about what our raycast has hit
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		int mask = 1 << 13;

		// Inverting the single bit makes the ray hit every layer except layer 13.
		mask = ~mask;

		// Check if our raycast has hit anything
		if (Physics.Raycast(transform.position, fwd, out hit, range, mask))
		{
		// Apply a force to the rigidbody we hit
		if( hit.rigidbody )
			hit.rigidbody.AddForceAtPosition(force * fwd, hit.point);
		
		SplatParticle splat = hit.transform.GetComponent<SplatParticle>();

		if(splat) {
			Quaternion fromto = Quaternion.FromToRotation(Vector3.up, hit.normal);

				GameObject.Instantiate(splat.particle,hit.point,fromto);
		}
		
		// Send a damage message to the hit object					
		hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		
		Vector3 position = gameObject.transform.position;
		
		hit.collider.SendMessageUpwards("RotateToPoint",position,SendMessageOptions.DontRequireReceiver);
		
		hit.collider.SendMessageUpwards("Rotate",SendMessageOptions.DontRequireReceiver);
		
		}


		// We have fired a bullet so take one off the total and set the last fired time 
		bulletsLeft -= 1;
		
		// The shot frame is recorded so LateUpdate can show the flash in this frame only.
		m_LastFrameShot = Time.frameCount;
		
		enabled = true;

	}
	
	public override void  Reload ()
	{
		// Reloading discards what is left in the clip: 3 left with 2 spares gives 15 loaded and 1
		// spare.
		if (clips > 0)
		{ 
			// Give bullets per clip and take one clip from the ammo pool
			bulletsLeft = bulletsPerClip;
			clips -= 1;	
			
			SendMessageUpwards("HudChange",SendMessageOptions.RequireReceiver);
		}
	}
	
	public override int NeedReload()
	{

		// Returns 1 only when the clip is not full and a spare clip exists, otherwise 0.
		if(bulletsLeft < bulletsPerClip) {
			if(clips > 0)
				return 1;
			else return 0;
		}
		else return 0;
	}
	
	// Get the bullets left in the current clip
	public  override int GetBulletsLeft()
	{ 
		return bulletsLeft; 
	}
	
	public override int GetTotalBullets() 
	{
		return clips; 
	}
	
	public override int GetPixelAmmo() 
	{
		return pixelPerAmmo;
	}
	
	public override void SetAmmo(int pickup)
	{
		clips += pickup;
		// Pickups cannot exceed maxClips: 3 spares plus 3 gives 4.
		clips = Mathf.Clamp(clips, 0, maxClips);
	}
	
	public override float[] GetParameters()
	{
		// Index 0 is left at zero; indexes 1 to 3 hold bullets, spare clips and pixels per round.
		float[] parameters = new float[4];

		parameters[1] = bulletsLeft;
		parameters[2] = clips;
		parameters[3] = pixelPerAmmo;

		return parameters;
	}

	public override float GetZoom()
	{
	return this.zoom;
	}

}
