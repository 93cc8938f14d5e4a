/*
 * Runs a standing enemy that shoots the player when it has sight, aim and range, and reloads when
 * the gun is empty. A missing player is tolerated: Update looks for the object tagged "Player"
 * every frame, and until one appears it skips all other logic, including the death countdown, and
 * damage is ignored. The sight test also requires the target to be closer than sightDist and
 * ignores one physics layer; DecreaseVision and IncreasingVision shrink and restore that distance.
 * AttackMelee is a coroutine that strikes after a delay and blocks shooting while it runs. Damage
 * that reaches zero health calls Die and decrements the g5 counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaticEnemyStand : MonoBehaviour
{
	public enum Action
	{
		idle,
		patrolling,
		searchPosition,
		searching,
		returning,
		chasing,
		waiting,
		attacking
	}
    public AudioClip slashMelee;
    public AudioClip hitMelee;
    public AudioClip shoot;
    public AudioClip reload;
	public GameObject StartPoint;
	private Transform target;
	private List<GameObject> possibleTargets = new List<GameObject>();
	public string[] tags;
	public float attackRange = 40f;
    /// <summary>
    /// A melee hit lands only if the player is within this distance once the swing delay has
    /// passed.
    /// </summary>
    private float meleeRange = 2.5f;
    public float meleeDamage = 50f;
	public float sightDist = 50f;
	public float fov = 60f;
	public float maxHealth = 100f;
	public float health = 100f;
	private float deadTime = 10f;
    /// <summary>
    /// Keeps the normal sightDist while DecreaseVision has shrunk it.
    /// </summary>
    private float tempSightDist;
	private bool dead;
    private float offset = 0.7f;
	public Action actionState;
	private AiLocomotion locomotion;
	private Animation anim;
	private SpringfieldEnemy springfield;
    private bool isReload;
    /// <summary>
    /// True while AttackMelee runs; Update does not shoot in the meantime.
    /// </summary>
    private bool meleeAttack;
    private bool inSigth;
    public Game_Control_5 g5;

	private void Awake()
	{
        this.locomotion = GetComponent<AiLocomotion>();
        this.springfield = GetComponentInChildren<SpringfieldEnemy>();
        this.anim = GetComponentInChildren<Animation>();
        GameObject player = GameObject.FindWithTag("Player");
        // A missing player leaves target null, and Update retries the lookup each frame.
        if (player)
            {
                this.target = player.transform;
            }
	}
    private void Start()
    {
        this.actionState = Action.idle;
    }
	private void Update()
	{
        if (this.target != null || this.dead)
        {
		// A dead enemy only counts down, whether or not a player exists.
		if (this.dead)
		{
			if (audio.isPlaying)
			{
				audio.Stop();
			}
			this.deadTime -= Time.deltaTime;
			if (this.deadTime < 0f)
			{
				Destroy(gameObject);
			}
			return;
		}
		if (this.target)
		{
			this.inSigth = this.InSight(this.target);
			this.locomotion.RotateToPoint(this.target.position);
		}
		else
		{
			this.inSigth = false;
		}
		// Shooting needs sight and no reload or melee swing in progress.
		if (this.inSigth && !this.isReload && !this.meleeAttack)
		{
			this.actionState = Action.attacking;
			this.Attack();
		}
        }
        else
        {
            GameObject player = GameObject.FindWithTag("Player");
            if (player)
            {
                this.target = player.transform;
            }
        }
	}
    
	private void ApplyDamage(float damage)
	{
        // Hits are ignored while no player has been found. Example: health 100 and two hits of 50
        // reach 0 on the second hit, which calls Die and Decrementar_Enemigo once.
        if (this.target != null)
        {
		health -= damage;
		this.health = Mathf.Clamp(this.health, 0f, this.maxHealth);
		this.InPain();
		if (this.health == 0f && !this.dead)
		{
			this.Die();
            g5.Decrementar_Enemigo();
		}
        }
	}
	public void FindPossible()
	{
		this.possibleTargets.Clear();
		for (int i = 0; i < this.tags.Length; i++)
		{
			string tag = this.tags[i];
			GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);
			this.possibleTargets.AddRange(gameObjects);
		}
	}
	public Transform Look()
	{
        // Returns the nearest possibleTargets entry that passes InSight, or null when there is no
        // player.
        if (this.target != null)
        {
		Transform result = null;
		float minimal = float.MaxValue;
		foreach (GameObject current in this.possibleTargets)
		{
			if (this.InSight(current.transform))
			{
				float dist = Vector3.Distance(current.transform.position, transform.position);
				if (dist < minimal)
				{
					result = current.transform;
					minimal = dist;
				}
			}
		}
		return result;
        }
        return null;
	}
    private bool Aim()
    {
        if (this.target != null)
        {
        Vector3 dif = target.position - transform.position;
        Vector3 forward = transform.forward;
        dif.y = 0;
        float angle = Vector3.Angle(forward, dif);
        // Facing must be within 5 degrees horizontally before Attack will fire.
        if (angle < 5)
        {
            return true;
        }
        else
        {
            return false;
        }
        }
        return false;
    }
	private bool InSight(Transform target)
	{
        if (target != null)
        {
		Vector3 direction = target.position - transform.position;
		Vector3 forward = transform.forward;
		direction.y = 0f;
		float angle = Vector3.Angle(forward, direction);
		if (angle < this.fov)
		{
			RaycastHit hit;
			Vector3 myCenter = transform.position;
			Vector3 theirCenter = target.position;
			// Distance is measured in 3D before the eye and aim heights are added. Example: with
			// sightDist 50 a target 49 units away passes, but after DecreaseVision only targets
			// closer than 2 units do.
			if (Vector3.Distance(myCenter, theirCenter) < this.sightDist)
			{
				myCenter.y += 2f;
                offset = 0.7f;
				// The target's collider must be a CharacterController. Example: height 1.6 gives
				// offset 0.7 - 0.4/2 = 0.5, the value Attack later adds when firing.
				float height = 2f - (target.collider as CharacterController).height;
				this.offset -= height / 2f;
                theirCenter.y += this.offset;
				int mask = 1 << 13;
                // Inverting the single-bit mask makes the line test every layer except the one
                // that bit selects.
                mask = ~mask;
                // Determines if there is something solid between the target & the enemy. If there isn't, both can see each other.
				if (Physics.Linecast(myCenter, theirCenter, out hit, mask) && hit.collider.tag == target.tag)
				{
					return true;
				}
			}
		}
		return false;
        }
        return false;
	}
	/// <summary>
	/// The checks run in order, and each new state is set after the check that handles it, so one
	/// completion advances only one step. The alignment to StartPoint runs only when the return
	/// path started here completes.
	/// </summary>
	public void LocomotionComplete(string notifying)
	{
		if (this.actionState == Action.chasing)
		{
			this.actionState = Action.idle;
		}
		if (this.actionState == Action.returning)
		{
			print("align");
			this.locomotion.AlignTo(this.StartPoint.transform);
		}
		if (this.actionState == Action.searching && !inSigth)
		{
			print("returning");
			this.actionState = Action.returning;
			this.locomotion.PathToTarget(this.StartPoint.transform.position, "Spot", true, this.LocomotionComplete, "correr");
		}
		if (this.actionState == Action.searchPosition && !inSigth)
		{
			print("start search");
			this.actionState = Action.searching;
			if (!this.anim.IsPlaying("idle_buscando"))
			{
				this.anim.Play("idle_buscando", PlayMode.StopAll);
			}
			this.locomotion.StartSearch(this.LocomotionComplete);
		}
	}
	private void Attack()
	{
        if (this.target != null)
        {
        print(Vector3.Distance(transform.position, target.position));
        float dist = Vector3.Distance(transform.position, target.position);
        if (this.attackRange > dist && Aim())
		{
			this.springfield.Update();
			if (this.springfield.readyToShoot){
				if(this.springfield.GetBulletsLeft() > 0){
					this.anim.CrossFade("dis_pie", 0.3f, PlayMode.StopAll);
					Vector3 aimPoint = this.target.position;
                    aimPoint.y += this.offset;
                    springfield.Fire(aimPoint);
                    audio.PlayOneShot(shoot);
				}
                else
                {
                    // Reached when the gun is ready but out of bullets; a false result from
                    // springfield.Reload leaves isReload unset, so the next frame retries.
                    StartCoroutine(Reload());
                    return;
                }
			}	
		}
        }
	}
    private IEnumerator AttackMelee()
    {
        print("dentro de ataque melee");
        if (this.target != null)
        {
        this.meleeAttack = true;
        // The ray is built from the facing at the start of the swing and is sent with OnHit, even
        // if the enemy turns during the delay.
        Vector3 direction = transform.TransformDirection(Vector3.forward);
        Ray ray = new Ray(transform.position, direction);
        float delay = 0.8f;
        anim.CrossFade("melee", 0.3f, PlayMode.StopAll);
        yield return new WaitForSeconds(delay);
        // Range is checked after the 0.8 second delay, so a player who steps beyond 2.5 units by
        // then hears only the slash.
        if (this.meleeRange > Vector3.Distance(transform.position, this.target.position))
        {
            audio.PlayOneShot(this.hitMelee);
            // DontRequireReceiver lets these messages go unanswered without an error; ApplyDamage
            // carries meleeDamage, 50 by default.
            this.target.SendMessageUpwards("OnHit", ray, SendMessageOptions.DontRequireReceiver);
            this.target.SendMessageUpwards("ApplyDamage", this.meleeDamage, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            audio.PlayOneShot(this.slashMelee);
        }
        // Waits out the rest of the clip. Example: a 1.5 second clip gives 0.7 seconds more, so
        // meleeAttack clears as the clip ends.
        yield return new WaitForSeconds(this.anim["melee"].length - delay);
        this.meleeAttack = false;
        }
    }
    private IEnumerator Reload()
    {
        if(this.springfield.Reload())
        {
            this.isReload = true;
            audio.PlayOneShot(reload);
            this.anim.CrossFade("recargar_pie", 0.3f, PlayMode.StopAll);
            // isReload stays true for the whole reload clip.
            yield return new WaitForSeconds(this.anim["recargar_pie"].length);
            this.isReload = false;
        }
    }
	public void Die()
	{
        // dead is set last; from then on Update's dead branch silences audio and destroys the
        // object after 10 seconds.
        anim.CrossFade("morir_dePie", 0.3f, PlayMode.StopAll);
        Destroy(GetComponent<AiLocomotion>());
        Destroy(GetComponent<CharacterController>());
        dead = true;
	}
	public void InPain()
	{
        if (this.target != null)
        {
		this.locomotion.RotateToPoint(this.target.position);
        }
	}
    /// <summary>
    /// tempSightDist is 0 while vision is not cut, so a second call before IncreasingVision keeps
    /// the first backup, and IncreasingVision before any DecreaseVision changes nothing.
    /// </summary>
    public void DecreaseVision()
    {
        if (this.tempSightDist == 0f) this.tempSightDist = this.sightDist;
        this.sightDist = 2f;
        print("disminuyo vision");
    }
    public void IncreasingVision()
    {
        if (this.tempSightDist != 0f) this.sightDist = this.tempSightDist;
        this.tempSightDist = 0f;
        print("normalizo vision");
    }
}
