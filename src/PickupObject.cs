/*
 * Data-only pickup marker holding its kind, id, amount, description and message texture; it has no
 * behaviour of its own.
 */
using UnityEngine;

public class PickupObject : MonoBehaviour {
	
	public enum Type { 
		weapon, 
		ammo, 
		health,
		objective
	};

	public Texture message;
	
	public Type myType;
	
	public int id;
	
	public int amount;
	
	public string description = "Use a description";

		// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
