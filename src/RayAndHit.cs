/*
 * Holds a ray, its raycast hit result and a damage amount as public fields; Start and Update do
 * nothing.
 */
using UnityEngine;

public class RayAndHit : MonoBehaviour {

	public Ray ray; // Ray shooted from player ot it's weapon
	public RaycastHit hit; // Object that recives the shot (if exist)
	
	// Amount of life that we take from the hited enemy
	public float damage;
	

	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
