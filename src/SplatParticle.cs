/*
 * Carries the impact effect prefab that Springfield and Thompson instantiate at their hit point.
 */
using UnityEngine;

public class SplatParticle : MonoBehaviour {

	public Transform particle;
	public string type = string.Empty;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
