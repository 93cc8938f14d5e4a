/*
 * The player's health and pickups. ApplyDamage, sent up from enemy shots and blows, lowers health,
 * never below 0; at 0 the player dies: movement stops and the death camera is activated, whose
 * DeadCamera runs the blur, the fade and the failure screen. Entering a pickup's trigger uses it:
 * a weapon or ammo goes to WeaponList, a health kit heals up to maxHealth and an objective is
 * completed on the objectives panel. A used pickup is removed and its message shown for two
 * seconds; ammo for a weapon the player lacks leaves it where it is.
 */
using UnityEngine;

public class HealthController : MonoBehaviour {
	
	public float maxHealth = 100.0f;
	public float health = 100.0f;
	
	public GameObject deadCamera;
	public Panel_Objectivos objetivos;
	
	private WeaponList weapons;
	private Texture message;
	private float messageTime;
	
	void Awake() {
		weapons = GetComponentInChildren<WeaponList>();
	}
	
	void ApplyDamage(float damage) {
		if (health == 0) {
			return;
		}
		health = Mathf.Clamp(health - damage, 0, maxHealth);
		if (health == 0) {
			GetComponent<FPSInputController>().enabled = false;
			deadCamera.SetActiveRecursively(true);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		PickupObject pickup = other.GetComponent<PickupObject>();
		if (pickup == null) {
			return;
		}
		switch (pickup.myType) {
			case PickupObject.Type.weapon:
				weapons.PickUpWeapon(pickup.id, pickup.amount);
				break;
			case PickupObject.Type.ammo:
				if (!weapons.PickUpAmmo(pickup.id, pickup.amount)) {
					return;
				}
				break;
			case PickupObject.Type.health:
				health = Mathf.Clamp(health + pickup.amount, 0, maxHealth);
				break;
			case PickupObject.Type.objective:
				objetivos.ObjetivoCumplido(pickup.id);
				break;
		}
		message = pickup.message;
		messageTime = Time.time;
		Destroy(other.gameObject);
	}
	
	void OnGUI() {
		if (message != null && Time.time < messageTime + 2) {
			GUI.DrawTexture(new Rect((Screen.width - message.width)/2, Screen.height - 100 - message.height, message.width, message.height), message);
		}
	}
}
