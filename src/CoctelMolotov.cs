/*
 * Throws a physics projectile from the weapon's position. It tracks one loaded round plus a
 * reserve, and after each throw it refills the loaded round from the reserve and sends HudChange
 * up the hierarchy. The counts feed the ammo getters and GetParameters. SetFire toggles the flame
 * object, which OnEnable always switches off.
 */
using UnityEngine;

public class CoctelMolotov : Weapon
{
	public Rigidbody _projectile;
	int _molotovLeft;
	public int _totalMolotov;
	public GameObject _flame;
	public float _initialSpeed =  20.0f;
	public int _maxMolotov = 5;
	int _molotovPerClip = 1;
	float _zoom = -1;
	int _pixelPerAmmo = -1;
	
	/// <summary>
	/// Moves one round from a non-empty reserve into the loaded slot; with a reserve of 0 the
	/// weapon starts empty and Fire returns at once.
	/// </summary>
	void Awake()
	{
		if(_totalMolotov > 0)
		{
			_molotovLeft = _molotovPerClip;
			_totalMolotov -= _molotovPerClip;
		}
	}
	
	void Start()
	{
	}
	
	public override void Fire()
	{
		if(_molotovLeft == 0)
		{
			return;
		}
		FireOneShot();
	}
	
	void FireOneShot()
	{
		 Rigidbody molotov = Instantiate(_projectile, transform.position, transform.rotation) as Rigidbody;
			molotov.velocity = transform.TransformDirection(new Vector3(0, 0, _initialSpeed));
			// Keeps the new projectile from colliding with the thrower's root collider as it
			// spawns.
			Physics.IgnoreCollision(molotov.collider, transform.root.collider);
			_molotovLeft --;
			Reload();
	}
	
	public override void Reload()
	{
		if(_totalMolotov > 0)
		{
				_molotovLeft ++;
				_totalMolotov--;
				SendMessageUpwards("HudChange",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public override int GetBulletsLeft()
	{
		return _molotovLeft;
	}
	
	public override int NeedReload()
	{
		if(_molotovLeft == 0 && _totalMolotov > 0)
		{
			return 1;
		}
		if(_molotovLeft == 0 && _totalMolotov == 0)
		{
			return -1;
		}
		
		return 0;
	}
	
	public override int GetTotalBullets()
	{
		return _totalMolotov;
	}
	
	public override int GetPixelAmmo()
	{
		return _pixelPerAmmo;
	}
	
	public override void SetAmmo(int pickup)
	{
		_totalMolotov += pickup;
		_totalMolotov = Mathf.Clamp(_totalMolotov, 0, _maxMolotov);
		// The reserve is capped at _maxMolotov, e.g. 4 + 3 clamps to 5; the loaded slot is filled
		// with _molotovPerClip (1) without drawing on the reserve.
		_molotovLeft = _molotovPerClip;
	}
	
	public override float[] GetParameters()
	{
		// Index 0 stays 0; entries 1 to 3 hold loaded, reserve and pixels per round.
		float[] result = new float[4];
		result[1] =_molotovLeft;
		result[2] =_totalMolotov;
		result[3] = _pixelPerAmmo;
		return result; 
	}
	
	public override float GetZoom()
	{
		return _zoom;
	}
	
	public void SetFire(bool state)
	{
			if (state)
			{
				_flame.SetActiveRecursively(true);
			}else{
				_flame.SetActiveRecursively(false);
			}
	}
	
	void Update()
	{
		
	}
	
	void OnEnable()
	{
		_flame.SetActiveRecursively(false);
	}
}
