/*
 * Impact effect that plays one random impact sound and hands its child particles to its own
 * parent, or to the scene root, so they outlive it. It then destroys itself after destroyTime
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(AudioSource))]
public class DetachChildrenAndDestroy : MonoBehaviour {

	public AudioClip[] impact;
	
	public float destroyTime = 1.5f;
	
	// Use this for initialization
	void Start () {
		audio.PlayOneShot(impact[Random.Range(0, impact.Length)]);
		
		// UnParent the particles
		if (transform.parent == null) {
			transform.DetachChildren();
		} else {			
			// Children are copied first because reparenting while iterating the transform changes
			// the collection being enumerated.
			List<Transform> children = new List<Transform>();			
			foreach(Transform t in transform)
			{
				children.Add(t);
			}
			foreach (Transform t in children)
			{
				t.parent = transform.parent;
			}
		}
	}

	private bool firstFrame = true; 
	// Update is called once per frame
	void Update () {
		// Destroy the game object after a while
		if (destroyTime < 0) 
		{
			Object.Destroy(gameObject);
		} 
		else 
		{
			destroyTime -= Time.deltaTime;
		}
	}
}
