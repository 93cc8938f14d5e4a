/*
 * Each frame, once a Player-tagged object is found at start, checks its health. When health is
 * exactly zero, it sends StopSound upward from the first object tagged Parche.
 */
using UnityEngine;

public class Parche : MonoBehaviour {
	
	public GameObject player;
	public HealthController healthController;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(player != null){
		healthController = player.GetComponent<HealthController>();
		
			if(healthController.health == 0.0f){
				GameObject parche = GameObject.FindGameObjectWithTag("Parche");
				parche.SendMessageUpwards("StopSound", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
