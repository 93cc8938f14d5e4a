/*
 * Drives a stationary enemy that turns toward the object tagged "Player" every frame and, when
 * that player passes a field-of-view and line-of-sight test, fires through the child
 * SpringfieldEnemy and reloads when it runs dry. InSight stores an aim height in offset, and
 * Attack reuses it, so the sight test must run before each shot. Damage arrives through
 * ApplyDamage, which clamps health and calls Die at zero; the dead branch of Update then counts
 * down and destroys the object. An object tagged "EnemyOficial" stops fighting once g5 reports
 * zero from getCantEnemy, and instead plays a two-clip sequence when the player comes within 10
 * units.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaticEnemyOfficial : MonoBehaviour
{
	/// <summary>
	/// LocomotionComplete reads these states to decide what to do when a move finishes; Update sets
	/// attacking whenever it calls Attack.
	/// </summary>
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
    public AudioClip shoot;
    public AudioClip reload;
    public GameObject StartPoint;
    private Transform target;
    private List<GameObject> possibleTargets = new List<GameObject>();
    public string[] tags;
	public float attackRange = 40f;
	public float sightDist = 50f;
	public float fov = 60f;
	public float maxHealth = 100f;
	public float health = 100f;
	private float deadTime = 10f;
    private bool dead;
    /// <summary>
    /// Vertical offset added to the target position for both the sight ray and the shot; InSight
    /// recomputes it from the target's controller height.
    /// </summary>
    private float offset = 0.7f;
	public Action actionState;
    private AiLocomotion locomotion;
	private Animation anim;
	private SpringfieldEnemy springfield;
    private bool isReload;
    private bool inSigth;

    //GameControl5
    public Game_Control_5 g5 = new Game_Control_5();
    /// <summary>
    /// Each flag lets its crossfade run only once, so the two clips play in order instead of
    /// restarting every frame.
    /// </summary>
    private bool rendirse = true;
    private bool rendirse2 = true;
    public String[] animsDie;

	private void Awake()
	{
		this.locomotion = GetComponent<AiLocomotion>();
		this.springfield = GetComponentInChildren<SpringfieldEnemy>();
		this.anim = GetComponentInChildren<Animation>();
        // Needs an object tagged "Player" to exist at Awake; with none, reading transform throws.
        target = GameObject.FindWithTag("Player").transform;
	}
	private void Start()
	{
		this.actionState = Action.idle;
	}
    private void Update()
    {
        // While this condition holds, all combat and death handling below is skipped for the
        // tagged object; inside it, nothing happens while the player is farther than 10 units.
        if (gameObject.tag == "EnemyOficial" && g5.getCantEnemy()==0)
        {
            float dist = Vector3.Distance(gameObject.transform.position, target.transform.position);
            if (dist <= 10)
            {
                if (rendirse)
                {
                    g5.SetCumpli1();
                    anim.CrossFade("rendirse_rodilla", 0.3f, PlayMode.StopAll);
                    rendirse = false;
                }
                // Waits until the first clip has stopped before switching, since isPlaying covers
                // every clip on this Animation.
                if (!anim.isPlaying && rendirse2)
                {
                    anim.CrossFade("idle_rendido", 0.3f, PlayMode.StopAll);
                    rendirse2 = false;
                }
            }    
        }
        else
        {
            if (this.dead)
            {
                
                // The dead branch runs every frame: audio is silenced and deadTime, 10 seconds,
                // counts down before the object is destroyed.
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
            // isReload blocks new attacks for as long as the reload clip plays.
            if (this.inSigth && !this.isReload)
            {
                this.actionState = Action.attacking;
                this.Attack();
            }
        }
    }

    /// <summary>
    /// Being private, it is reached through Unity messages such as SendMessage. Example: health 30
    /// and damage 50 give -20, which is clamped to 0, so Die runs and g5 is decremented once; the
    /// dead flag keeps later hits from repeating that. Negative damage heals up to maxHealth.
    /// </summary>
    private void ApplyDamage(float damage)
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
	/// <summary>
	/// Rebuilds possibleTargets from all objects carrying any listed tag; Look reads this list.
	/// </summary>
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
		Transform result = null;
		// Starts at float.MaxValue so the first visible candidate is taken; returns null when none
		// is in sight.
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
    /// <summary>
    /// Horizontal-only check that the body faces the player within 5 degrees, a much narrower cone
    /// than the fov used by InSight.
    /// </summary>
    private bool Aim()
    {
        Vector3 dif = target.position - transform.position;
        Vector3 forward = transform.forward;
        dif.y = 0;
        float angle = Vector3.Angle(forward, dif);
        if (angle < 5)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
	private bool InSight(Transform target)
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
			myCenter.y += 2f;
            offset = 0.7f;
			// The target's collider must be a CharacterController, or the cast yields null and
			// reading height throws. Example: height 1.8 gives offset 0.7 - 0.2/2 = 0.6, while
			// height 2 leaves 0.7.
			float height = 2f - (target.collider as CharacterController).height;
			this.offset -= height / 2f;
			theirCenter.y += this.offset;
			// Sight holds only when the first collider on the line from 2 units above this enemy
			// carries the target's tag, so any other collider in between blocks it.
			if (Physics.Linecast(myCenter, theirCenter, out hit) && hit.collider.tag == target.tag)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// AiLocomotion calls this back when a move ends. The checks run in order, and each new state
	/// is set after the check that would handle it, so one call moves only one step: searchPosition
	/// becomes searching, and searching becomes returning. The alignment to StartPoint waits for
	/// the next completion.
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
			if (!this.anim.IsPlaying("idlePie"))
			{
				this.anim.Play("idlePie", PlayMode.StopAll);
			}
			this.locomotion.StartSearch(this.LocomotionComplete);
		}
	}
	private void Attack()
	{
        float dist = Vector3.Distance(transform.position, target.position);
        if (this.attackRange > dist && Aim())
		{
			// The gun's Update is called here by hand, before readyToShoot is read.
			this.springfield.Update();
			if (this.springfield.readyToShoot){
				if(this.springfield.GetBulletsLeft() > 0){
                    this.anim.CrossFade("dis_rodilla", 0.3f, PlayMode.StopAll);
					Vector3 aimPoint = this.target.position;
					aimPoint.y += this.offset;
					this.springfield.Fire(aimPoint);
                    audio.PlayOneShot(shoot);
				}
                else
                {
                    // Reached when the gun is ready but out of bullets; if springfield.Reload
                    // returns false, isReload stays false and the next frame tries again.
                    StartCoroutine(Reload());
                    return;
                }
			}	
		}
	}
    private IEnumerator Reload()
    {
        if(this.springfield.Reload())
        {
            this.isReload = true;
            audio.PlayOneShot(reload);
            this.anim.CrossFade("recargar_rodilla", 0.3f, PlayMode.StopAll);
            // Holds isReload for the full clip length, which keeps Update from calling Attack.
            yield return new WaitForSeconds(this.anim["recargar_rodilla"].length);
            this.isReload = false;
        }
        
    }
	public void Die()
	{
        // Random.Range with int bounds excludes the upper bound, so any index of animsDie can be
        // picked; the array must not be empty.
        anim.CrossFade(animsDie[UnityEngine.Random.Range(0, animsDie.Length)], 0.3f, PlayMode.StopAll);
        Destroy(GetComponent<AiLocomotion>());
        Destroy(GetComponent<CharacterController>());
        dead = true;
	}
	public void InPain()
	{
		// Turns toward the player when hit, even when the player is outside the fov.
		this.locomotion.RotateToPoint(this.target.position);
	}

}
