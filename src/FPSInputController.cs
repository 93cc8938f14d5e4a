/*
 * Turns the player's input into movement: the Horizontal and Vertical axes move the
 * CharacterController at walkSpeed, or at runSpeed while the Run button is held, and set myState
 * to stand, walk or run for EnergyController and WeaponList. EnergyController calls ReadyToRun
 * every frame; while it passes rest the player cannot run. Every stepDistance walked it sends
 * OnFootStrike for the footstep sounds.
 */
using UnityEngine;

[RequireComponent (typeof(CharacterController))]
public class FPSInputController : MonoBehaviour {
	
	public enum State { stand, walk, run };
	
	[HideInInspector]
	public State myState = State.stand;
	
	public float walkSpeed = 3.0f;
	public float runSpeed = 6.0f;
	public float stepDistance = 2.0f;
	
	private bool canRun = true;
	private float walked;
	private CharacterController controller;
	
	void Awake() {
		controller = GetComponent<CharacterController>();
	}
	
	public void ReadyToRun(bool rest) {
		canRun = !rest;
	}
	
	void Update() {
		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if (direction == Vector3.zero) {
			myState = State.stand;
			return;
		}
		if (direction.sqrMagnitude > 1) {
			direction = direction.normalized;
		}
		myState = (Input.GetButton("Run") && canRun) ? State.run : State.walk;
		
		float speed = (myState == State.run) ? runSpeed : walkSpeed;
		Vector3 before = transform.position;
		controller.SimpleMove(transform.TransformDirection(direction) * speed);
		
		walked += Vector3.Distance(before, transform.position);
		if (walked >= stepDistance) {
			walked = 0;
			SendMessage("OnFootStrike", SendMessageOptions.DontRequireReceiver);
		}
	}
}
