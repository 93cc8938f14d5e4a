/*
 * Drives an enemy that turns in place toward the object tagged Player and attacks once it has line
 * of sight: melee inside 2.5 units, otherwise machine-gun fire when aimed within 5 degrees and
 * inside attackRange. While the enemy is alive, Update checks sight and rotation every frame, and
 * meleeAttack holds off new attacks until the melee coroutine ends. Damage comes in through
 * ApplyDamage, which at zero health plays the death animation, removes the movement components and
 * reports to g5; the body is destroyed ten seconds later. DecreaseVision cuts sight distance to 2
 * and IncreasingVision restores it.
 */
using UnityEngine;
using System.Collections;

public class EnemyCal30 : MonoBehaviour {
	public AudioClip slashMelee;
	public AudioClip hitMelee;
	public AudioClip shoot;
	private Transform target;
	public float rotationSpeed = 4;
	public float attackRange = 40.0f;
	public enum Action{
		idle, patrolling, searchPosition, searching ,returning, chasing, waiting, attacking
	}
	private float meleeRange = 2.5f;
	
	public float meleeDamage = 50.0f;
	private float tempSightDist;
	public float sightDist = 50.0f;
	public float fov = 60.0f;
	
	public float maxHealth = 100;
	public float health = 100;
	
	public Action actionState;
	public Game_Control_5 g5;
	
	private AiLocomotion locomotion;
	private Animation anim;
	private MachineGun machineGun;
	private bool isReload;
	private bool meleeAttack;
	private bool inSigth;
	private Transform tr;
	private bool dead;
	/// <summary>
	/// Seconds the body stays after death before the object is destroyed.
	/// </summary>
	private float deadTime = 10;
	
	/// <summary>
	/// Height added to the target's position for the sight line and the aim point; InSight
	/// recomputes it from the target controller's height.
	/// </summary>
	private float offset = 0.7f;
	
	void Awake(){
		anim = GetComponentInChildren<Animation>();
		tr = transform;
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null) {
			target = player.transform;
		}
		machineGun = GetComponentInChildren<MachineGun>();
	}
	
	void Start ()
	{
		if (target != null) {
			actionState = Action.idle;
			anim.CrossFade("apuntar", 0.3f, PlayMode.StopAll);
				
		} else {
			GameObject player = GameObject.FindWithTag("Player");
			if (player != null) {
				target = player.transform;
			}
		}
		
	}
	
	void Update ()
	{
		// Without a target, each frame tries again to find the Player-tagged object, so a player
		// that appears later is still picked up; a dead enemy counts down either way.
		if (target != null || dead) {
			// A dead enemy only silences its audio and counts down.
			if (dead) {
				if (audio.isPlaying){
					audio.Stop();
				}
				deadTime -=Time.deltaTime;
				if (deadTime<0){
					Destroy(gameObject);
				}
				return;
			}
			
			if (target) {
				inSigth = InSight(target);
				Rotate();
			} else {
				inSigth = false;
			}
			
			
			if (inSigth){
				// While a melee swing is running no new attack starts, and actionState keeps its
				// current value.
				if (!meleeAttack){
					actionState = Action.attacking;
					Attack();
				}
			} else {
				actionState = Action.idle;
			}
			
			if (actionState == Action.idle) {
				if (!anim.IsPlaying("apuntar")) {
					anim.CrossFade("apuntar", 0.3f, PlayMode.StopAll);
				}
			}
		} else {
			GameObject player = GameObject.FindWithTag("Player");
			if (player != null) {
				target = player.transform;
			}
		}
		
	}
	/// <summary>
	/// Health is clamped to 0..maxHealth, so an overkill lands exactly on 0: 30 health taking 50
	/// damage becomes 0, which triggers Die and the enemy count decrement.
	/// </summary>
	private void ApplyDamage(float damage) {
		health -= damage;
		health = Mathf.Clamp(health,0,maxHealth);
		if (health == 0 && !dead) {
			Die();
			g5.Decrementar_Enemigo();
		}
	}
	
	/// <summary>
	/// Ignores height and accepts a shot only when the target is within 5 degrees of facing.
	/// </summary>
	private bool Aim() {
		if (target != null) {
			Vector3 targetDir = target.position - transform.position;
			Vector3 forward = transform.forward;
			targetDir.y = 0;
			float angle = Vector3.Angle(forward, targetDir);
			if (angle < 5) {
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Passes when the flattened angle is below fov itself (not half of it), the target is within
	/// sightDist, and a linecast from 2 units above this object to the target's adjusted height
	/// first hits a collider with the target's tag.
	/// </summary>
	private bool InSight(Transform target) {
		if (target != null) {
			Vector3 targetDir = target.position - transform.position;
			Vector3 forward = transform.forward;
			targetDir.y = 0;
			float angle = Vector3.Angle(forward, targetDir);
			if (angle < fov) {
				RaycastHit hit;
				Vector3 ori = transform.position;
				Vector3 end = target.position;
				if (Vector3.Distance(ori, end) < sightDist) {
					ori.y += 2;
					offset = 0.7f;
					// Example: a controller height of 1.8 gives height 0.2 and offset 0.7 - 0.1 =
					// 0.6; a height of 2 leaves the offset at 0.7.
					float height = 2 - (target.collider as CharacterController).height;
					offset -= height/2;
					end.y += offset;
					// Inverting a single-bit mask leaves layer 13 out of the linecast.
					int mask = 1 << 13;
					mask = ~mask;
					if (Physics.Linecast(ori, end, out hit, mask)) {
						if (hit.collider.tag == target.tag) {
							return true;
						}
					}
				}
			}
			
			return false;
		}
		return false;
	}
	
	/// <summary>
	/// Melee takes precedence inside meleeRange; otherwise shots need both range and aim.
	/// </summary>
	void Attack() {
		if (target != null) {
			if (meleeRange > Vector3.Distance(transform.position, target.position)) {
				StartCoroutine(AttackMelee());
				return ;
			}
			float distFromTarget = Vector3.Distance(transform.position, target.position);
			
			if ( attackRange > distFromTarget && Aim())  {
				// MachineGun disables itself in LateUpdate after a frame without a shot, so its
				// cooldown would not advance by itself; calling its Update here re-arms it.
				machineGun.Update();	
				if (machineGun.readyToShoot) {
					print (machineGun.GetBulletsLeft());
					if (machineGun.GetBulletsLeft() > 0){
						anim.CrossFade("dis_pie", 0.3f, PlayMode.StopAll);
						Vector3 aimPoint = target.position;
						aimPoint.y += offset;
						 
						machineGun.Fire(aimPoint);
						
						audio.PlayOneShot(shoot);
					} else {
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Damage is checked after the 0.4 s windup, so a target that left meleeRange in the meantime
	/// only triggers the miss sound. The second wait covers the rest of the melee1 clip, so
	/// meleeAttack lasts for the whole swing.
	/// </summary>
	IEnumerator AttackMelee () {
		if (target != null) {
			meleeAttack = true;
			Vector3 direction = transform.TransformDirection(Vector3.forward);
			Ray ray = new Ray(transform.position, direction);
			
			float delay = 0.4f;
			anim.CrossFade("melee1",0.3f, PlayMode.StopAll);
			
			yield return new WaitForSeconds(delay);
			//For the sound of the attack
			if (meleeRange > Vector3.Distance(transform.position, target.position)) {
				audio.PlayOneShot(hitMelee);
				
				target.SendMessageUpwards("OnHit", ray, SendMessageOptions.DontRequireReceiver);
				target.SendMessageUpwards("ApplyDamage", meleeDamage, SendMessageOptions.DontRequireReceiver);
			} else {
				audio.PlayOneShot(slashMelee);
			}
			
			yield return new WaitForSeconds (anim["melee1"].length - delay);
			meleeAttack = false;
		}
	}

	public void Rotate (){
		if (target != null) {
			Vector3 dir = target.position - tr.position;		
			
			tr.rotation = Quaternion.Slerp (tr.rotation,Quaternion.LookRotation(dir),rotationSpeed*2*Time.deltaTime);
			//Only rotate around the Y-axis
			tr.eulerAngles = new Vector3 (0,tr.eulerAngles.y,0);
		}
	}
	
	/// <summary>
	/// Setting dead makes Update only count deadTime down from then on.
	/// </summary>
	public void Die() {
		anim.CrossFade("morir_depie", 0.3f, PlayMode.StopAll);
		Destroy(GetComponent<AiLocomotion>());
		Destroy(GetComponent<CharacterController>());
		dead = true;
	}

	/// <summary>
	/// Keeps the current sightDist in tempSightDist so IncreasingVision can restore it; tempSightDist
	/// is 0 while vision is not cut, so a second cut keeps the first value and a restore without a
	/// cut changes nothing.
	/// </summary>
	public void DecreaseVision (){
		if (tempSightDist == 0) tempSightDist = sightDist;
		sightDist = 2;
		print("disminuyo vision");
	}

	public void IncreasingVision (){
		if (tempSightDist != 0) sightDist = tempSightDist;
		tempSightDist = 0;
		print("normalizo vision");
	}
}
