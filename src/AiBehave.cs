/*
 * Gathers candidate objects by tag and picks the nearest one inside a forward viewing cone, and
 * moves the character between waypoints through the AiLocomotion component, playing the
 * "agacharse" animation when a move reports back. FindPossible fills the shared possibleTargets
 * list that Look scans, so FindPossible must run before Look can return anything; with no
 * candidates Look returns null.
 */
using UnityEngine;
using System.Collections.Generic;


public class AiBehave : MonoBehaviour {
	public GameObject[] waypoints;
	private GameObject currentWaypoint;
	private int posWaypoint;
	public enum Action { idle, walking , runing, searching, chasing, waiting };
	private Transform target;
	public string[] tags;
	private float refreshTarget = 10.0f;
	private List<GameObject>  possibleTargets = new List<GameObject>();
	public float sightDist = 50.0f;
	public float fov = 60.0f;
	private float currentTime;
	public Action actionState;


	private AiLocomotion locomotion;
	private AnimationController animate;
	
	void Awake(){
		locomotion = GetComponent <AiLocomotion>();
		animate = GetComponent <AnimationController>();
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
		if(Input.GetButtonDown("Fire1")){
			
		}
	}
	
	/// <summary>
	/// Clearing first makes each call replace the candidate list rather than add to it.
	/// </summary>
	public void FindPossible(){
		possibleTargets.Clear();
		
		foreach(string tag in tags){
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);
			possibleTargets.AddRange(gameObjects);
		}
	}
	
	/// <summary>
	/// Starting at float.MaxValue lets the first visible candidate win; after that only a strictly
	/// closer one replaces it, so ties keep the earlier candidate.
	/// </summary>
	public Transform Look(){
		Transform target = null;
		float currentDist = float.MaxValue;
		
		foreach(GameObject g in possibleTargets){
			if(InSight(g.transform)){
				float tempDist = Vector3.Distance(g.transform.position,transform.position);
				if(tempDist < currentDist){
					target = g.transform;
					currentDist = tempDist;
					}
			}
		}
		return target;
	}
	
	/// <summary>
	/// Compares the angle with half of fov, so with fov 60 a target counts when it is less than 30
	/// degrees to either side of forward and nearer than sightDist.
	/// </summary>
	private bool InSight(Transform target){
			Vector3 targetDir = target.position - transform.position;
			float angle = Vector3.Angle(targetDir, transform.forward);
			
			if(angle<fov/2 && targetDir.magnitude < sightDist){
				return true;
			}
			return false;
	}


		/// <summary>
		/// Advances to the next waypoint and starts a running move to it; at the last index it
		/// returns without starting anything, so the walk ends there.
		/// </summary>
		void NextWayPoint ()
		{
				if (posWaypoint < waypoints.Length - 1) {
						posWaypoint ++;
				} else {
						return;
				}
				locomotion.PathToTarget (waypoints [posWaypoint].transform.position, "Waypoint", true, LocomotionComplete, "correr");
		}


	
		/// <summary>
		/// Handed to AiLocomotion as the completion callback, so it runs whenever a move reports
		/// back, with the message locomotion supplies.
		/// </summary>
		public void LocomotionComplete (string notifying)
		{
				print (notifying);

				Agacharse ();
		}
		void Agacharse ()
		{
				animate.PlayAnim ("agacharse", WrapMode.Once);
		}
}
