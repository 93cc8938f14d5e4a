/*
 * Runs a patrolling soldier as a state machine driven from Update and from LocomotionComplete,
 * which is passed as the completion delegate to AiLocomotion's path and search calls. While the
 * player is in sight it stops, turns and attacks: melee within meleeRange, rifle shots through
 * SpringfieldEnemy within attackRange, otherwise a chase. When sight is lost it runs to the last
 * seen spot, searches, returns to StartPoint and resumes ping-pong patrol. An unseen player within
 * range makes it stop and turn for up to detecTime before patrol is forced. At zero health it
 * dies, reports to g5 and is destroyed after deadTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Enemigo que recibe una rute, 
/// realiza el recorrido y
/// no vuelve a inicio, 
/// si no continua con repeticion
/// en una ruta de patrullaje y busqueda
/// </summary>
public class StaticEnemy : MonoBehaviour
{
    public AudioClip slashMelee;
    public AudioClip hitMelee;
    public AudioClip shoot;
    public AudioClip reload;

    public GameObject StartPoint;

    public GameObject[] patrolPoints;
    private GameObject currentPoint;
    private int posPoint;

    private Transform target;                    
    public string[] tags;
	private float currentTime;
	private float tempSightDist;
	private bool dead;

    [HideInInspector]
    public Action actionState;

    private AiLocomotion locomotion;
    private Animation anim;
    private SpringfieldEnemy springfield;

    private bool isReload;
    private bool meleeAttack;

    /// <summary>
    /// Last spot where the player was seen; Vector3.zero means no search is pending.
    /// </summary>
    private Vector3 lastPosition;
    private bool inSigth;

	public string correr;
	public string caminar;
	public bool isRuning;

    /// <summary>
    /// Set while an unseen player within range is being watched; forcePatrol then suppresses that
    /// watching until a patrol point is reached or the player is seen.
    /// </summary>
    private bool detecting;
    private bool forcePatrol;
    private float currentDetecTime;
    public float range;

    public Game_Control_5 g5;

    public float patrolIdleTime = 4.0f;                                                 


    /// <summary>
    /// -9999 lets Patrol start on the first eligible Update; Patrol pushes it far ahead to hold
    /// further legs until LocomotionComplete records the arrival time.
    /// </summary>
    private float lastPatrolTime = -9999.0f;                                             
    private int direction = 1;                                                            
    private List<GameObject> possibleTargets = new List<GameObject>();
    private float refreshTarget = 10f;
    public float attackRange = 40f;
    private float meleeRange = 2.5f;
    public float meleeDamage = 50f;                                                    
    public float sightDist = 50.0f;                                                                
    public float fov = 60.0f;                                                        
    public float maxHealth = 100.0f;                                                    
    public float health = 100.0f;                                                        
    private float deadTime = 10.0f; 
    /// <summary>
    /// Height added to the target's position when aiming; InSight recomputes it and Attack reuses
    /// the latest value.
    /// </summary>
    private float offset = 0.7f;
	public float detecTime = 7f;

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
    
    void Awake () 
    {
        locomotion = GetComponent<AiLocomotion>();
        springfield = GetComponentInChildren<SpringfieldEnemy>();
        anim = GetComponentInChildren<Animation>();
        // The player is looked up by tag once here, and Update retries each frame while none has
        // been found.
        GameObject player = GameObject.FindWithTag("Player");
        if(player != null)
        {
            target = player.transform;
        }
    }

    void Start()
    {
        lastPosition = Vector3.zero;
        actionState = Action.idle;
        StartPatrol();
    }

    void Update()
    {
        if(target != null || dead)
        {
            // After death only the countdown runs, with or without a player, so with deadTime 10
            // the object is destroyed about 10 seconds after Die.
            if(dead)
            {                
                deadTime -= Time.deltaTime;
                if(deadTime < 0)
                {
                    Destroy(gameObject);
                }
                return;
            }


            if(target)
            {
                inSigth = InSight(target);  
            }
            else
            {
                inSigth = false;
            }
            if(inSigth)
            {
                // Seeing the player cancels any detect countdown and any forced patrol.
                if(detecting)
                {
                    detecting = false;
                    currentDetecTime = 0;
                    forcePatrol = false;
                }

                // This is refreshed on every frame of sight, so the later search heads to where
                // the player was last visible.
                lastPosition = target.position;

                // While chasing, sight only retargets the path; otherwise the soldier halts and
                // faces the player, and Attack chooses between melee, a shot or a chase.
                if(actionState != Action.chasing)
                {
					locomotion.Stop();
					locomotion.RotateToPoint(target.position);					

					// The reload and melee coroutines set these flags before their first yield, so
					// Attack is not re-entered while they run.
					if(!isReload && !meleeAttack)
					{
						actionState = Action.attacking;	                
						Attack();
					}
                }
                else
                {
                    locomotion.UpdatePosition(target.position);
                }
            }
            else
            {
                if(target)
                {
                    // Starts one run to the last seen spot; clearing lastPosition stops it from
                    // repeating every frame, and the state checks keep an ongoing search or return
                    // from restarting.
                    if(!isReload && lastPosition != Vector3.zero &&
                       actionState != Action.searching && actionState != Action.searchPosition &&
                       actionState != Action.returning)
                    {
                        actionState = Action.searchPosition;
                        locomotion.PathToTarget(lastPosition, "Spot", true,
                                                LocomotionComplete,correr);
                        lastPosition = Vector3.zero;
                    }                            

                    // Unless patrol was forced, an unseen player within range makes the soldier
                    // play the searching idle and turn toward them. With detecTime 7 it gives up
                    // after about 7 seconds, or at once if the player leaves range, and patrol is
                    // then forced.
                    if(!forcePatrol)
                    {
                        float dist = Vector3.Distance(target.position, gameObject.transform.position);

                        if(dist <= range)
                        {
							if(!anim.IsPlaying("idle_buscando")){
		                    	anim.Play("idle_buscando", PlayMode.StopAll);
		                   	}
						
							// Setting idle here replaces any searchPosition chosen above in the
							// same frame, and neither Patrol nor LocomotionComplete acts on idle.
							actionState = Action.idle;	

                            // The first frame only stops and turns; later frames also add to the
                            // watch time.
                            if(!detecting)
                            {
                                detecting = true;
								
                                locomotion.Stop();
							    locomotion.RotateToPoint(target.position);                                                                                                             
                            }
                            else
                            {
                                locomotion.RotateToPoint(target.position);
								
                                currentDetecTime += Time.deltaTime;

								if(currentDetecTime >= detecTime) 
								{
									currentDetecTime = 0;
									forcePatrol = true;
									detecting = false;
									
									// Returning skips the patrol check below, and Patrol runs on
									// the next Update because StartPatrol moved lastPatrolTime far
									// into the past.
									StartPatrol();
									
									return;
								}
                            }
                        }
                        else if(detecting)
                        {                                                                           
                            forcePatrol = true;
                            detecting = false;

                            StartPatrol();
                            
                            return;
                        }
                    }
                }
            }

            // A new leg starts once the soldier has idled for patrolIdleTime at a point; for
            // example, an arrival at 20.0 with 4.0 starts the next leg after 24.0.
            if (actionState == Action.patrolling && Time.time - lastPatrolTime > patrolIdleTime)
            {                            
				Patrol();
            }
        }
        else 
        {
            GameObject player = GameObject.FindWithTag("Player");
            if(player != null)
            {
                target = player.transform;
            }
        }
    }

    private void StartPatrol()
	{					
	    lastPatrolTime = -9999.0f;
		
	    actionState = Action.patrolling;
    }

    private void Patrol()
    {
        // Time.time minus this value is negative, so Update stops calling Patrol until
        // LocomotionComplete records the arrival.
        lastPatrolTime = 99999.0f;
		// With fewer than two points there is no leg to walk, so the soldier keeps its place.
		if (patrolPoints.Length < 2) return;
		
		// Bounces between the ends of the array: with three points posPoint goes 0, 1, 2, 1, 0, 1,
		// and the first leg from index 0 heads to point 1.
		if (posPoint == patrolPoints.Length - 1) 
		{
			direction = -1;	
		}
		else if(posPoint == 0)
		{
			direction = 1;
		}
		
		posPoint += direction;
	    locomotion.PathToTarget(patrolPoints[posPoint].transform.position, "Spot", isRuning,
	                            LocomotionComplete, caminar);
    }

    private void ApplyDamage (float damage) 
    {
        // This is reached through SendMessageUpwards from rifle shots and melee hits. Health is
        // clamped to the range 0 to maxHealth, so one 100 damage shot takes 100 health to 0, while
        // 50 damage melee hits need two.
        health -= damage;
        health = Mathf.Clamp(health, 0, maxHealth);
        if(health == 0 && !dead)
        {
			Die();
			

			g5.Decrementar_Enemigo();
        }
    }

    public void FindPossible()
    {
        possibleTargets.Clear();
        // An object is added once for each listed tag that it carries, so a repeated tag adds it
        // twice; Look is unaffected.
        foreach(string tag in tags)
        {
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);
            possibleTargets.AddRange(gameObjects);
        }
    }

    public Transform Look()
    {
        // Returns the nearest candidate that passes InSight, or null if none is visible or the
        // list is empty.
        Transform returnTransform = null;
        float minimal = float.MaxValue;
        foreach(GameObject go in possibleTargets)
        {
            if(InSight(go.transform))
            {
                float dist = Vector3.Distance(go.transform.position, transform.position);
                if(dist < minimal)
                {
                    returnTransform = go.transform;
                    minimal = dist;
                }
            }
        }
        return returnTransform;
    }

    private bool Aim()
    {
        if (target != null) 
        {
			Vector3 direction = target.position - transform.position;
			Vector3 fwd = transform.forward;
			direction.y = 0;
			
			// The angle is measured on the horizontal plane: a target 10 units ahead and 0.5 to
			// the side is about 2.9 degrees off, which counts as aimed.
			float angle = Vector3.Angle (fwd, direction);
			
			if (angle < 5) 
			{
				return true;
			}
			
			return false;
		}
		return false;
    }

    private bool InSight(Transform target)
    {
        if(target != null)
        {
            Vector3 direction = target.position - transform.position;
            Vector3 fwd = transform.forward;
            direction.y = 0;
            float angle = Vector3.Angle(fwd, direction);
            // Vector3.Angle is unsigned, so fov 60 gives a cone 120 degrees wide.
            if(angle < fov)
            {
                RaycastHit hit;
                Vector3 myCenter = transform.position;
                Vector3 theirCenter = target.position;
                if (Vector3.Distance(myCenter, theirCenter) < sightDist)
                {
                    // The sight line runs from 2 units above this pivot to the target pivot raised
                    // by offset = 0.7 - (2 - height) / 2. A CharacterController 2 high gives 0.7,
                    // and one 1 high gives 0.2. The target's collider must be a
                    // CharacterController.
                    myCenter.y += 2;
                    offset = 0.7f;
                    float height = 2 - (target.collider as CharacterController).height;
                    offset -= (height/2);                    
                    theirCenter.y += offset;
                   
					int layerMask = 1 << 13;
       				layerMask = ~layerMask;	 
					
                    // Sight holds only if the first collider hit outside layer 13 carries the
                    // target's tag; anything else in between blocks it.
                    if(Physics.Linecast(myCenter, theirCenter, out hit, layerMask) && hit.collider.tag == target.tag)
                    {
                        return true;
                    }
                }
            }            
        }
        return false;
    }

    public void LocomotionComplete(string notifying)
    {
        // The checks run in sequence on the updated state. After the return to StartPoint,
        // StartPatrol sets patrolling, and the last check then records lastPatrolTime, so a
        // patrolIdleTime wait precedes the first leg. Searching is checked before searchPosition,
        // so reaching the spot starts the search but not the return.
        if(actionState == Action.chasing)
        {
            actionState = Action.idle;
        }
        if(actionState == Action.returning)
        {
            if(!anim.IsPlaying("idle_buscando"))
            {
                anim.Play("idle_buscando", PlayMode.StopAll);
            }
            locomotion.AlignTo(StartPoint.transform);
            StartPatrol();
        }
        if(actionState == Action.searching && !inSigth)
        {
            actionState = Action.returning;
            locomotion.PathToTarget(StartPoint.transform.position, "Spot",true,
                                    LocomotionComplete,correr);
        }
        if(actionState == Action.searchPosition && !inSigth)
        {
            lastPosition = Vector3.zero;
            actionState = Action.searching;
            if(!anim.IsPlaying("idle_buscando"))
            {
                anim.Play("idle_buscando", PlayMode.StopAll);
            }
            locomotion.StartSearch(LocomotionComplete);
        }
        if(actionState == Action.patrolling)
        {            
            // The arrival time starts the idle wait that Update compares with patrolIdleTime.
            lastPatrolTime = Time.time;
            if(forcePatrol)
            {
                forcePatrol = false;
            }
            if(!anim.IsPlaying("idle_buscando"))
            {
                anim.Play("idle_buscando", PlayMode.StopAll);
            }
        }
    }

    private void Attack()
    {
        if(target != null)
        {
            // Melee takes priority inside meleeRange; the coroutine checks the distance again
            // before it deals damage.
            if(meleeRange > Vector3.Distance(transform.position, target.position))
            {
                StartCoroutine(AttackMelee());
                return;
            }

            float dist = Vector3.Distance(transform.position, target.position);
            if(attackRange > dist)
            {
                // Nothing happens until the soldier faces within 5 degrees; meanwhile Update keeps
                // turning it toward the player.
                if(Aim())
                {
                    // The rifle component disables itself after each shot, so its Update is called
                    // here to let the cooldown end.
                    springfield.Update();
                    if(springfield.readyToShoot)
                    {
                        if(springfield.GetBulletsLeft()>0)
                        {                            
                            anim.CrossFade("dis_pie",0.3f, PlayMode.StopAll);
                            Vector3 aimPoint = target.position;
                            // offset holds the height InSight computed this frame, so the shot
                            // goes to the point the sight line checked.
                            aimPoint.y += offset;
                   			springfield.Fire(aimPoint);  
                            audio.PlayOneShot(shoot);                          
                        }
                        else
                        {
                            // With an empty reserve the coroutine ends without setting isReload,
                            // so Attack tries again next frame without firing.
                            StartCoroutine(Reload());
                            return;
                        }
                    }
                            
                }
            }
            else
            {
                actionState = Action.chasing;
                // The chase stops within attackRange - 10, which is 30 with the default 40;
                // arrival sets idle through LocomotionComplete.
                locomotion.PathToEnemy(target.position, true, attackRange-10f,
                                       LocomotionComplete,correr);
            }
        }
    }
    
    IEnumerator AttackMelee()
    {
        if(target != null)
        {
            meleeAttack = true;
		    Vector3 direction = transform.TransformDirection(Vector3.forward);
		    Ray ray = new Ray(transform.position, direction);
		    
		    // The hit is resolved 0.4 seconds into the swing: a target still within meleeRange
		    // takes meleeDamage, and otherwise only the miss sound plays.
		    float delay = 0.4f;
		    anim.CrossFade("melee", 0.3f, PlayMode.StopAll);
		    yield return new WaitForSeconds(delay);
		    if(meleeRange > Vector3.Distance(transform.position, target.position))
		    {
                audio.PlayOneShot(hitMelee);
		        target.SendMessageUpwards("OnHit", ray, SendMessageOptions.DontRequireReceiver);
		        target.SendMessageUpwards("ApplyDamage", meleeDamage, SendMessageOptions.DontRequireReceiver);              
		    }
		    else
		    {
                audio.PlayOneShot(slashMelee);
		    }
		    // Waiting out the rest of the clip keeps meleeAttack set for the whole animation.
		    yield return new WaitForSeconds(anim["melee"].length - delay);
		   
		    meleeAttack = false;
        }
    }

    IEnumerator Reload()
    {
        // isReload is set only when rounds were moved. It stays set for the length of the reload
        // clip, and during that time Update neither attacks nor starts a search.
        if(springfield.Reload())
        {
            isReload = true;
            audio.PlayOneShot(reload);
            anim.CrossFade("recargar_pie", 0.3f, PlayMode.StopAll);
            yield return new WaitForSeconds(anim["recargar_pie"].length);
            isReload = false;
        }
    }

    public void Die()
    {
		anim.CrossFade("morir_dePie", 0.3f, PlayMode.StopAll);
        // The death animation plays after movement, collider and audio are removed, and dead
        // limits Update to the countdown.
        Destroy(GetComponent<AiLocomotion>());
        Destroy(GetComponent<CharacterController>());
        Destroy(GetComponent<AudioSource>());
        dead = true;
    } 

	
	public void DecreaseVision() {

		// Saves the value that IncreasingVision restores; tempSightDist is 0 while vision is not
		// cut, so a second call before that restore keeps the first value.
		if(tempSightDist == 0) tempSightDist = sightDist;

		sightDist = 2;

		print ("disminuyo vision");
	}

	public void IncreasingVision() {

		if(tempSightDist != 0) sightDist = tempSightDist;
		tempSightDist = 0;

		print ("normalizo vision");
	}
}
