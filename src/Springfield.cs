/*
 * A single-round weapon: each Fire, while rounds are loaded, casts one ray from its own transform,
 * pushes a rigidbody it hits, spawns the target's impact effect, sends damage and turn messages up
 * the target's hierarchy, and spends one round. Reload moves only one round per call from the
 * reserve into the loaded count and asks the parent HUD to refresh. LateUpdate shows the muzzle
 * flash only in the frame of the last shot, then disables the component until the next shot turns
 * it back on.
 */
using UnityEngine;

/// <summary>
/// Springfield.
/// </summary>
public class Springfield:Weapon {

	// Ejections particles for each shot
	public Renderer muzzleFlash;

	/// <summary>
	/// Loaded rounds, kept between 0 and bulletsPerClip.
	/// </summary>
	private int bulletsLeft; // Bullets left in the current charge

	/// <summary>
	/// Reserve outside the loaded rounds; Awake moves one clip's worth out of it.
	/// </summary>
	public int totalBullets; // Total bullets it has

	// Parameters of shot
	public float range = 500.0f; // Max shot's distance
	public float force = 30.0f; // Max shot's push force (push cases)
	public float damage = 100.0f; // Max shot's damage
	public int maxBullets = 25;   // Max amount of bullets it can has
	public int bulletsPerClip = 5; // Max amound of bullets per clip
	public float zoom = 10f; // Max zoom it has. If it has not zoom it will be -1

	// Hud parameters
	private int pixelPerAmmo = 10; // Sprite width


	void Awake() {
		// Flash stays hidden until a shot sets m_LastFrameShot.
		muzzleFlash.enabled = false;

		// If we have bullets, let's put the max to allway reload
		if (totalBullets >= bulletsPerClip) {
			bulletsLeft = bulletsPerClip;
			totalBullets -= bulletsPerClip;
		}

	}
	
	
	/// <summary>
	/// Frame number of the last shot; -1 matches no frame.
	/// </summary>
	int m_LastFrameShot = -1;
	
	
	
	// In update we do the effect in case the frame we are in the shoot with coupple of
	// rotation and flash update.
	void LateUpdate() {
		
		if (muzzleFlash) {
			// We shot in this frame!
			if (m_LastFrameShot == Time.frameCount) {
				muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
				muzzleFlash.enabled = true;
			}else {
				// In other case we turn it off
				muzzleFlash.enabled = false;
				// Disabling stops LateUpdate calls until FireOneShot sets enabled back to true.
				enabled = false;
			}
		}
	}

	public override void Fire() {
		// An empty weapon just returns, with no shot or effect.
		if (bulletsLeft == 0) {
			return;
		}

		FireOneShot();
	}

	// One fire shot
	private void FireOneShot() {
		// The shoot's ray 
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		RaycastHit hit;

		int ignoreLayerMask = 1 << 13;

		// The inverted mask lets the ray hit every layer except layer 13.
		ignoreLayerMask = ~ignoreLayerMask;

		if (Physics.Raycast(transform.position, direction, out hit, range, ignoreLayerMask)) {

			// If the object we have touch has a rigidbody it will move
			if(hit.rigidbody){ 
				// Pushes along the shot direction at the hit point, so off-centre hits also spin
				// the body.
				hit.rigidbody.AddForceAtPosition(force*direction, hit.point); // Move it!
			}

			// Show a particle image of the impact
			SplatParticle particleDef = hit.transform.GetComponent<SplatParticle>();
			if (particleDef) {
				// Turns the effect so its up axis follows the surface normal.
				Quaternion particleRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				Instantiate(particleDef.particle, hit.point, particleRotation);
			}
			
			// Apply damage to the alien we has hit
			hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);

			// Rotate target to player if it's alien
			Vector3 position = gameObject.transform.position;
			// DontRequireReceiver lets shots hit objects that handle none of these messages.
			hit.collider.SendMessageUpwards("RotateToPoint", position, SendMessageOptions.DontRequireReceiver);
			hit.collider.SendMessageUpwards("Rotate", SendMessageOptions.DontRequireReceiver);

		}

		// A round is spent whether or not the ray hit anything.
		bulletsLeft--;

		m_LastFrameShot = Time.frameCount;
		
		enabled = true;
	}

	//Reload(): Reloads the weapon with a new clip (clips not used in Springfield due to gameplay reasons)
	public override void Reload() {
		// Needs reserve rounds and an unfilled magazine; each call adds one round.
		if (totalBullets > 0 && (bulletsPerClip - bulletsLeft > 0)) {
			bulletsLeft ++;
			totalBullets --;
			// RequireReceiver logs an error if no object up the hierarchy handles HudChange;
			// PlayerWeapons provides one.
			SendMessageUpwards("HudChange", SendMessageOptions.RequireReceiver);
		}
	}

	// Bullets that it has left
	public override int GetBulletsLeft() {
		return bulletsLeft;
	}

	public override int NeedReload() {
		// If we have no bullets there is no need and set to 0 (not used as we have one bullet, but for more cases)
		if (totalBullets == 0) {
			return 0;
		}
		int dif = bulletsPerClip - bulletsLeft; // Difference between total per clip and current
		// Example: clip 5 with 2 loaded gives dif 3; with only 2 in reserve the result is 2.
		return (totalBullets >= dif)? dif : totalBullets;
	}

	// Total bullets
	public override int GetTotalBullets() {
		return totalBullets;
	}

	public override int GetPixelAmmo() {
		return pixelPerAmmo;
	}

	// Change the amount of bullets with a new pickup
	public override void SetAmmo(int pickup) {
		totalBullets += pickup;
		// Pickups can't push the reserve above maxBullets or below 0.
		totalBullets = Mathf.Clamp(totalBullets, 0, maxBullets);
	}

	// 1rst: weapon id
	// 2nd: bullets left
	// 3rd: total bullets
	public override float[] GetParameters() {
		// Index 0 is left at 0 here; index 3 becomes the icon spacing in PlayerWeapons.OnGUI.
		float[] output = new float[4];
		output[1] = bulletsLeft;
		output[2] = totalBullets;
		output[3] = pixelPerAmmo;

		return output;
	}

	public override float GetZoom() {
		return zoom;
	}
}
