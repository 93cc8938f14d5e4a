/*
 * The hand grenade (id 4): thrown like CoctelMolotov's bottle, as a physics projectile from the
 * weapon's position. One grenade is ready and the rest are kept in _totalGrenade; after each throw
 * the next one is taken from there and HudChange is sent up.
 */
using UnityEngine;

public class GrenadeLob : Weapon
{
	public Rigidbody _projectile;
	int _grenadeLeft;
	public int _totalGrenade;
	public float _initialSpeed = 20.0f;
	public int _maxGrenade = 5;
	int _grenadePerClip = 1;
	float _zoom = -1;
	int _pixelPerAmmo = -1;
	
	void Awake()
	{
		if(_totalGrenade > 0)
		{
			_grenadeLeft = _grenadePerClip;
			_totalGrenade -= _grenadePerClip;
		}
	}
	
	public override void Fire()
	{
		if(_grenadeLeft == 0)
		{
			return;
		}
		Rigidbody grenade = Instantiate(_projectile, transform.position, transform.rotation) as Rigidbody;
		grenade.velocity = transform.TransformDirection(new Vector3(0, 0, _initialSpeed));
		Physics.IgnoreCollision(grenade.collider, transform.root.collider);
		_grenadeLeft --;
		Reload();
	}
	
	public override void Reload()
	{
		if(_totalGrenade > 0)
		{
			_grenadeLeft ++;
			_totalGrenade--;
			SendMessageUpwards("HudChange",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public override int GetBulletsLeft()
	{
		return _grenadeLeft;
	}
	
	public override int NeedReload()
	{
		if(_grenadeLeft == 0 && _totalGrenade > 0)
		{
			return 1;
		}
		if(_grenadeLeft == 0 && _totalGrenade == 0)
		{
			return -1;
		}
		return 0;
	}
	
	public override int GetTotalBullets()
	{
		return _totalGrenade;
	}
	
	public override int GetPixelAmmo()
	{
		return _pixelPerAmmo;
	}
	
	public override void SetAmmo(int pickup)
	{
		_totalGrenade = Mathf.Clamp(_totalGrenade + pickup, 0, _maxGrenade);
		_grenadeLeft = _grenadePerClip;
	}
	
	public override float[] GetParameters()
	{
		float[] result = new float[4];
		result[1] = _grenadeLeft;
		result[2] = _totalGrenade;
		result[3] = _pixelPerAmmo;
		return result;
	}
	
	public override float GetZoom()
	{
		return _zoom;
	}
}
