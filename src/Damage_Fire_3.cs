/*
 * Damageable target that, when its hit points reach zero, swaps itself for deadReplacement and
 * completes objective Objetivo_Number; e.g. with 1 hit point, two hits of 0.5 trigger it.
 */
using UnityEngine;

public class Damage_Fire_3 : MonoBehaviour {

	public Rigidbody deadReplacement;        // Will instantiate when killed
	public int 		Objetivo_Number;
	public float 	hitPoints = 1;
	public Panel_Objectivos objetivos = new Panel_Objectivos();
	
	public void ApplyDamage (float damage)
	{
		hitPoints -= damage;
		
		if (hitPoints <= 0)
		{
			ChangeWarehouse();
		}
	}
	
	
	void ChangeWarehouse () {
		Instantiate (deadReplacement, gameObject.transform.position, gameObject.transform.rotation);
		Destroy (gameObject);
		objetivos.ObjetivoCumplido(Objetivo_Number);
	}
	
}
