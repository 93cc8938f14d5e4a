/*
 * Fires hitscan shots from the gun toward a given point, with a clip that refills after
 * reloadTime, a fire-rate cooldown and a one-frame muzzle flash. Fire checks ammo and readiness,
 * and FireOneShot raycasts, pushes rigidbodies, spawns a SplatParticle effect and sends OnHit and
 * ApplyDamage to whatever it hits. Update re-arms readyToShoot once fireRate has passed and is
 * public so a caller can drive it. LateUpdate shows the flash only on the frame of a shot and then
 * disables the component.
 */
using UnityEngine;
using System.Collections;

// This is attached as a component to the gun that needs to fire
public class MachineGun : MonoBehaviour {

	public int range = 40;
	public float fireRate = 0.1f;
	public float force = 10.0f;
	public float damage = 5.0f;
	public int bulletsPerClip = 40;
	public float reloadTime = 0.5f;
	
	/// <summary>
	/// Frame number of the last shot; LateUpdate compares it with the current frame to show the
	/// flash for that frame only.
	/// </summary>
	private int m_LastFrameShot = -1;
	private int bulletsLeft;
	public bool readyToShoot = true;
	public Renderer muzzleFlash;
	private float currentFireTime;
	
	// Use this for initialization
	void Start () {
		bulletsLeft = bulletsPerClip;
	}
	
	void LateUpdate(){
		if(muzzleFlash){
			if(m_LastFrameShot == Time.frameCount){
				muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);   
				muzzleFlash.enabled = true;
			} else {
				muzzleFlash.enabled = false;
				// While disabled, Update and LateUpdate stop running until the next shot
				// re-enables the component, so callers must call Update themselves to re-arm it.
				enabled = false;
			}
		}
	}	
	
	public void Fire(Vector3 pos){
		transform.rotation = Quaternion.identity;
		if(bulletsLeft==0)
			return;
		
			if(readyToShoot){
				FireOneShot(pos);
      }
     }
  
	void FireOneShot(Vector3 pos){
		print(Random.insideUnitSphere);
		transform.LookAt(pos);
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		Ray ray =new Ray(transform.position , direction);
		RaycastHit hit;
		// The ray starts at a random point within 1 unit of the muzzle but keeps the aimed
		// direction, which spreads shots sideways.
		Vector3 newPos = transform.position + Random.insideUnitSphere;
		print ("newPos " + newPos);
		
		int mask = 1<<13;
		mask = ~mask;
		if(Physics.Raycast (newPos, direction, out hit, range, mask)){
			//Apply a force to the rigidbody we hit
			if(hit.rigidbody){
				hit.rigidbody.AddForceAtPosition(force * direction, hit.point);
			}
			
			//Place a particle at the hit point.
			SplatParticle splat = hit.transform.GetComponent<SplatParticle>();
			if(splat){
				Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				Instantiate(splat.particle, hit.point, hitRotation);
			}

			hit.collider.SendMessageUpwards("OnHit", ray, SendMessageOptions.DontRequireReceiver);
			hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
		bulletsLeft--;
		m_LastFrameShot = Time.frameCount;
		
		currentFireTime = Time.time;
		readyToShoot = false;
		enabled = true;
		// An empty clip starts Reload, and Fire refuses to shoot until the clip refills.
		if(bulletsLeft == 0){
			StartCoroutine("Reload");
		}
		
	}
	
	IEnumerator Reload(){
		yield return new WaitForSeconds(reloadTime);
		bulletsLeft = bulletsPerClip;
	}
	
	public int GetBulletsLeft() {
		return bulletsLeft;
	}
 
	/// <summary>
	/// Example: with fireRate 0.1, a shot at time 2.00 is re-armed on the first call after time
	/// 2.10.
	/// </summary>
	public void Update(){
		if (Time.time - currentFireTime > fireRate && !readyToShoot) {
			readyToShoot = true;
		}
	}
}
