/*
 * Fires hitscan rifle shots for an enemy soldier and keeps its clip and reserve counts. When the
 * cooldown allows, Fire aims at a world point and FireOneShot raycasts, pushes rigidbodies, spawns
 * impact particles and sends OnHit and ApplyDamage to what it hit. LateUpdate shows the muzzle
 * flash only on the frame of a shot and then disables the component. That stops Update, so owners
 * call Update themselves before reading readyToShoot.
 */
using UnityEngine;

public class SpringfieldEnemy : MonoBehaviour
{
    public float range = 500.0f;
    public float force = 30.0f;
    public float damage = 100.0f;
    public Renderer muzzleFlash;
    public int maxBullets = 150; 
    public int bulletsPerClip = 5;
    public float fireRate = 1.5f;

    private int bulletsLeft;
    private int totalBullets;
    private float currentFireTime;

    private int m_LastFrameShot = -1;

    public bool readyToShoot = true;    

    private void Awake () 
    {
        muzzleFlash.enabled = false;
        // With the defaults the clip starts at 5 and the reserve at 150 - 5 = 145.
        bulletsLeft = bulletsPerClip;
        totalBullets = maxBullets;
        totalBullets -= bulletsPerClip;
    }

    private void LateUpdate () 
    {
        if (muzzleFlash) 
        {
            // We shot this frame, enable the muzzle flash
            if (m_LastFrameShot == Time.frameCount) 
            {
                muzzleFlash.transform.localRotation = Quaternion.AngleAxis(Random.value * 360, Vector3.forward);
                muzzleFlash.enabled = true;
            }
            // We didn't, disable the muzzle flash
            else {
                muzzleFlash.enabled = false;
                enabled = false;
            }
        }
    }

    public void Update()
    {
        // Example: a shot at time 10.0 with fireRate 1.5 keeps readyToShoot false until the first
        // call after 11.5.
        if (Time.time - currentFireTime > fireRate && readyToShoot == false) {
            readyToShoot = true;
        }
    }

    public void Fire(Vector3 pos)
    {
        transform.rotation = Quaternion.identity;

        if(bulletsLeft==0)
        {
            return;
        }
	    if(readyToShoot)
	    {
            FireOneShot(pos);
        }
    }

    private void FireOneShot (Vector3 pos) 
    {
        transform.LookAt(pos);
		Vector3 direction = transform.TransformDirection(Vector3.forward);
        Ray ray = new Ray(transform.position, direction);
        
        RaycastHit hit;
	
        Vector3 rayOrigin = transform.position;
        // Every layer except 13 is set, so the ray passes through colliders on that layer.
        int layerMask = 1 << 13;
        layerMask = ~layerMask;

        if (Physics.Raycast (rayOrigin, direction, out hit, range, layerMask)) 
        {
            if (hit.rigidbody)
                hit.rigidbody.AddForceAtPosition (force * direction, hit.point);

			SplatParticle splat = hit.transform.GetComponent<SplatParticle>();
			if (splat) 
            {
				Quaternion rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
				Instantiate(splat.particle, hit.point, rotation);
			}
            // SendMessageUpwards also reaches private receivers on the hit object or its parents,
            // such as the soldiers' ApplyDamage.
            hit.collider.SendMessageUpwards("OnHit", ray, SendMessageOptions.DontRequireReceiver);
            hit.collider.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
        }

        bulletsLeft--;
        m_LastFrameShot = Time.frameCount;
        currentFireTime = Time.time;
        readyToShoot = false;
        enabled = true;
    }

    public bool Reload()
    {
        if(totalBullets>0)
        {
            // Each success moves bulletsPerClip rounds from reserve to clip; for example, clip 0
            // and reserve 140 become 5 and 135.
            bulletsLeft += bulletsPerClip;
            totalBullets -= bulletsPerClip;
            return true;
        }
        return false;
    }

    public int GetBulletsLeft()
    {
        return bulletsLeft;
    }

    public int GetTotalBullets()
    {
        return totalBullets;
    }
}
