/*
 * A hitscan pistol: each Fire casts a ray along the weapon's forward axis and pushes any rigidbody
 * it hits. It spawns a splat effect if the hit object has one, and sends damage and rotation
 * messages up the hit object's hierarchy. Ammo is a loaded count plus spare clips, and Reload
 * refills the loaded count from one clip and notifies the display. FireOneShot records the frame
 * and re-enables the component, so LateUpdate shows the muzzle flash for that frame only and then
 * disables the component again.
 */
using UnityEngine;

public class Colt45 : Weapon {
	public float range = 200;
	public float fireRate = 0.5f;
	public float force = 10;
	public float damage = 35;
	
	public int maxClips = 6;
	public int bulletsPerClip = 8;
	public int clips = 6;
	public float reloadTime = 1;
	public float zoom = -1;
	
	private int bulletsLeft = 0;
	public Renderer muzzleFlashColt;
	private int pixelPerAmmo = 8;
	[HideInInspector]
	public bool is_reload = false;
	private float m_LastFrameShot = -1;	
	
	void Start()
	{
		muzzleFlashColt.enabled = false;
		
		//init Ammo
		if(clips > 0)
		{
			bulletsLeft = bulletsPerClip;
			clips--;
		}
	}
	
	void LateUpdate()
	{
		//show the muzzle flash only in the frame of the shot
		if(muzzleFlashColt)
		{
			if (m_LastFrameShot == Time.frameCount)
			{
				muzzleFlashColt.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
				muzzleFlashColt.enabled = true;
			}else{
				muzzleFlashColt.enabled = false;
				this.enabled = false;
			}	
		}
	}
	
	public override void Fire()
	{
		FireOneShot();
	}
	
	void FireOneShot()
	{
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		
		int shootableMask = 1 << 13;
		// Inverting the single-bit mask makes the raycast test every layer except 13.
		shootableMask = ~shootableMask; //ignore layer 13
		if(Physics.Raycast(transform.position, forward, out hit, range, shootableMask))
		{
			if (hit.rigidbody)
			   hit.rigidbody.AddForceAtPosition(force * forward, hit.point);
			
			SplatParticle splat = hit.transform.GetComponent<SplatParticle>();
			if(splat != null)
			{
				Quaternion newObjectRotation= Quaternion.FromToRotation(Vector3.up, hit.normal);
				Instantiate (splat.particle,hit.point,newObjectRotation);
			}
			
			//Apply a damage if we hit a valid target
			hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
			Vector3 target = gameObject.transform.position;
			hit.collider.SendMessageUpwards("RotateToPoint", target, SendMessageOptions.DontRequireReceiver);
			hit.collider.SendMessageUpwards("Rotate", SendMessageOptions.DontRequireReceiver);
		}
		
		bulletsLeft--;
		
		m_LastFrameShot = Time.frameCount;
		this.enabled = true;
	}
	
	public override void Reload()
	{
		if(clips > 0)
		{
				bulletsLeft = bulletsPerClip;
				clips--;
				SendMessageUpwards("HudChange",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public override int NeedReload()
	{	
			// Returns 1 only when the clip is not full and a spare clip remains, e.g. 3 of 8 with
			// 2 clips gives 1; otherwise it returns 0.
			if (bulletsLeft < bulletsPerClip)
			{
				return (clips>0) ? 1 : 0;
			}
			return(0);
	}
	
	public override int GetBulletsLeft()
	{
		return bulletsLeft;
	}
	
	public override  int GetTotalBullets()
	{
		return clips;
	}
	
	public override  int GetPixelAmmo()
	{
		return pixelPerAmmo;
	}
	
	public override void SetAmmo(int pickup)
	{
		clips += pickup;
		// Adds clips without touching the loaded count, e.g. 5 + 3 with maxClips 6 gives 6.
		clips = Mathf.Clamp(clips,0, maxClips); //min 0 and max maxClips
	}
	
	
	
	public override float[] GetParameters()
	{
		 // Index 0 stays 0; entries 1 to 3 hold loaded rounds, spare clips and pixels per round.
		 float[] result = new float[4];
		 result[1] = bulletsLeft;
		 result[2] = clips;
		 result[3] = pixelPerAmmo;
		
		return result;
	}
	
	public override float GetZoom()
	{
		return zoom;
	}
	
}
