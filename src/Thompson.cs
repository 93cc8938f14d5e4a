/*
 * An automatic weapon whose Fire casts one ray per call from its transform, with the same push,
 * impact effect and damage and turn messages as Springfield, and spends one round. Its reserve is
 * counted in whole clips: Reload replaces the loaded count with a full clip and asks the parent
 * HUD to refresh. LateUpdate shows the muzzle flash only in the frame of the last shot, then
 * disables the component until the next shot.
 */
using UnityEngine;

/// <summary>
/// Thompson.
/// </summary>
public class Thompson:Weapon {

	// Ejections particles for each shot
	public Renderer muzzleFlashThompson;

	[HideInInspector] public bool is_reload;
	private int bulletsLeft; // Bullets left in the current clip

	// Parameters of shot
	public float range = 200f; // Max shot's distance
	public float fireRate = 0.1f; // The delay between shoots (0.1 = 10 bullets per second)
	public float force = 15.0f; // Max shot's push force (push cases)
	public float damage = 20f; // Max shot's damage
	public int maxClips = 5; // Max amount of clips it can has
	public int bulletsPerClip = 15; // Max amound of bullets per clip
	/// <summary>
	/// Counted in clips, not rounds; Start takes one of them to load.
	/// </summary>
	public int clips = 5; // Total clips it has. Note it has one extra clip
	public float reloadTime = 1f; // How much it took to reload. Note it would not be they way because the sound is continuous during the hole reload proccess.
	public float zoom = -1f; // Max zoom it has. If it has not zoom it will be -1
	
	// Hud parameters
	private int pixelPerAmmo = 8; // Sprite width

	void Start () {
		muzzleFlashThompson.enabled = false;
		// At the beginning we have one full clip
		if (clips > 0) {
			bulletsLeft = bulletsPerClip;
			clips--; // and one less clip
		}


	}


	/// <summary>
	/// Kept as float, so Time.frameCount is converted for the comparison in LateUpdate.
	/// </summary>
	float m_LastFrameShot = -1.0f;

	// In update we do the effect in case the frame we are in the shoot with coupple of
	// rotation and flash update.
	void LateUpdate() {
		
		if (muzzleFlashThompson) {
			if (m_LastFrameShot == Time.frameCount) {
				muzzleFlashThompson.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
				muzzleFlashThompson.enabled = true;
			}else {
				muzzleFlashThompson.enabled = false;
				// Stops LateUpdate until FireOneShot sets enabled to true again.
				enabled = false;
			}
		}
	}

	public override void Fire() {
		FireOneShot();
	}

	// Fire one shot each
	private void FireOneShot() {
		// The shoot's ray
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		
		int ignoreLayerMask = 1 << 13;
		
		// Same mask as Springfield: every layer except 13.
		ignoreLayerMask = ~ignoreLayerMask;
		
		if (Physics.Raycast(transform.position, direction, out hit, range, ignoreLayerMask)) {
			
			// If the object we have touch has a rigidbody it will move
			if(hit.rigidbody){ 
				hit.rigidbody.AddForceAtPosition(force*direction, hit.point); // Move it!
			}

			// Show a particle image of the impact
			SplatParticle particleDef = hit.transform.GetComponent<SplatParticle>();
			if (particleDef) {
				Quaternion particleRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				Instantiate(particleDef.particle, hit.point, particleRotation);
			}
			
			// Apply damage to the alien we has hit
			hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);

			// Rotate target to player if it's alien
			Vector3 position = gameObject.transform.position;
			hit.collider.SendMessageUpwards("RotateToPoint", position, SendMessageOptions.DontRequireReceiver);
			hit.collider.SendMessageUpwards("Rotate", SendMessageOptions.DontRequireReceiver);
		}
		
		// Shot one bullet
		bulletsLeft--;

		m_LastFrameShot = Time.frameCount;
		
		enabled = true;

	}
	
	
	public override void Reload() {
		if (clips > 0) {
			// Rounds still loaded are discarded: with 7 loaded a reload gives 15 and costs a whole
			// clip.
			bulletsLeft = bulletsPerClip;
			clips--;
			SendMessageUpwards("HudChange", SendMessageOptions.RequireReceiver);
		}
	}

	public override int NeedReload() {
		// If we have less than a full clip and the total clips are greater than 0 then we need to reload
		if (bulletsLeft < bulletsPerClip) { 
			// 1 stands for one clip to load, 0 for none; a full magazine or an empty reserve gives
			// 0.
			return (clips > 0)? 1 : 0;
		}
		return 0;
	}
	
	public override int GetBulletsLeft() {
		return bulletsLeft;
	}

	public override int GetTotalBullets() {
		// Returns clips, so the HUD count shows clips for this weapon.
		return clips;
	}

	public override int GetPixelAmmo() {
		return pixelPerAmmo;
	}

	// Change the amount of clips with a new pickup
	public override void SetAmmo(int pickup) {
		clips += pickup;
		// Pickups add clips, kept between 0 and maxClips.
		clips = Mathf.Clamp(clips, 0, maxClips);
	}

	// 1rst: weapon id
	// 2nd: bullets left in clip
	// 3rd: total bullets
	public override float[] GetParameters() {
		float[] output = new float[4];
		output[1] = bulletsLeft;
		// Clips go in the slot that Springfield fills with reserve rounds.
		output[2] = clips;
		output[3] = pixelPerAmmo;
		return output;
	}

	public override float GetZoom() {
		return zoom;
	}
}
