/*
 * Runs a kneeling soldier that stays on its spot and shoots. In each Update while alive it turns
 * toward the player. When the player is in sight and no reload is running, Attack fires the
 * SpringfieldEnemy within attackRange once aimed, or reloads it when the clip is empty. Damage
 * turns it toward the player. At zero health it plays a random death animation, reports to g5 and
 * is destroyed deadTime seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enemigo que esta estatico
/// apegado a un bloque
/// en postura de rodilla
/// </summary>
public class StaticEnemyKnee : MonoBehaviour 
{
    public AudioClip shoot;
    public AudioClip reload;

    public GameObject StartPoint;
    private Transform target;
    public string[] tags;

	private float tempSightDist;
	private bool dead;

    public Action actionState;

    private AiLocomotion locomotion;
    private Animation anim;
    private SpringfieldEnemy springfield;

    private bool isReload;
    private bool inSigth;
    /// <summary>
    /// Die picks one of these at random, so it needs at least one entry.
    /// </summary>
    public string[] animsDie;
    public Game_Control_5 g5;


    private List<GameObject> possibleTargets = new List<GameObject>();
    public float attackRange = 40f;
    public float sightDist = 50.0f;                                                                
    public float fov = 60.0f;                                                        
    public float maxHealth = 100.0f;                                                    
    public float health = 100.0f;                                                        
    private float deadTime = 10.0f; 
    private float offset = 0.7f;
    private bool rendirse =true;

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
        GameObject player = GameObject.FindWithTag("Player");
        if(player != null)
        {
            target = player.transform;
        }
    }

    void Start()
    {
        actionState = Action.idle;
    }

    void Update()
    {
        // A dead soldier counts down even with no player left.
        if(target != null || dead)
        {
            if(dead)
            {
                // Die keeps the AudioSource, so a shot or reload sound that is still playing is
                // stopped here.
                if(audio.isPlaying)
                {
                    audio.Stop();
                }                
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
                // The soldier turns every frame whether or not the player is visible, which keeps
                // the player near its forward direction for the 5 degree Aim check.
                locomotion.RotateToPoint(target.position);
            }
            else
            {
                inSigth = false;
            }

            // Losing sight starts no search; the soldier just keeps turning and waits.
            if(inSigth && !isReload)
            {
                actionState = Action.attacking;
                Attack();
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

    private void ApplyDamage (float damage) 
    {
        health -= damage;
        health = Mathf.Clamp(health, 0, maxHealth);
        // Each hit turns the soldier toward the player before the death check.
        InPain();
        if(health == 0 && !dead)
        {
            Die();
            g5.Decrementar_Enemigo();
        }
    }

    public void FindPossible()
    {
        possibleTargets.Clear();
        foreach(string tag in tags)
        {
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag(tag);
            possibleTargets.AddRange(gameObjects);
        }
    }

    public Transform Look()
    {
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
            if(angle < fov)
            {
                RaycastHit hit;
                Vector3 myCenter = transform.position;
                Vector3 theirCenter = target.position;
                if (Vector3.Distance(myCenter, theirCenter) < sightDist)
                {        
                    myCenter.y += 2;
                    offset = 0.7f;
                    // This is the same sight rule as in the patrolling soldier: a
                    // CharacterController 1.5 high gives offset 0.7 - 0.25 = 0.45, and Attack
                    // reuses that height.
                    float height = 2 - (target.collider as CharacterController).height;
                    offset -= (height/2);                    
                    theirCenter.y += offset;

                    int layerMask = 1 << 13;
                    layerMask = ~layerMask;
                    if(Physics.Linecast(myCenter, theirCenter, out hit, layerMask) && hit.collider.tag == target.tag)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        return false;
    }

    public void LocomotionComplete(string notifying)
    {
        // Moves searchPosition to searching, and searching to a return to StartPoint; completing
        // the return only realigns the soldier and leaves the state as returning.
        if(actionState == Action.chasing)
        {
            actionState = Action.idle;
        }
        if(actionState == Action.returning)
        {
            print("align");
            locomotion.AlignTo(StartPoint.transform);
        }
        if(actionState == Action.searching && !inSigth)
        {
            print("returning");
            actionState = Action.returning;
            locomotion.PathToTarget(StartPoint.transform.position, "Spot",true,
                                    LocomotionComplete, "correr");
        }
        if(actionState == Action.searchPosition && !inSigth)
        {
            print("start search");
            actionState = Action.searching;
            if(!anim.IsPlaying("idle_rodilla"))
            {
                anim.Play("idle_rodilla", PlayMode.StopAll);
            }
            locomotion.StartSearch(LocomotionComplete);
        }
    }

    private void Attack()
    {
        if(target != null)
        {
            float dist = Vector3.Distance(transform.position, target.position);
            print(dist);
            // There is no melee or chase, so beyond attackRange the soldier does nothing.
            if(attackRange > dist){
                if(Aim()){
                    // The rifle component disables itself after each shot and so stops its own
                    // Update; this call lets the cooldown end.
                    springfield.Update();
                    if(springfield.readyToShoot){
                        if(springfield.GetBulletsLeft()>0){
                            anim.CrossFade("dis_rodilla",0.3f, PlayMode.StopAll);
                            Vector3 aimPoint = target.position;
                            aimPoint.y += offset;
                   			springfield.Fire(aimPoint);    
                            audio.PlayOneShot(shoot);
                        }
                        else
                        {
                            // An empty reserve makes Reload end at once without setting isReload.
                            StartCoroutine(Reload());
                            return;
                        }
                    }
                }
            }
        }
    }
    
    IEnumerator Reload()
    {
        if(springfield.Reload())
        {
            isReload = true;
            audio.PlayOneShot(reload);
            anim.CrossFade("recargar_rodilla", 0.3f, PlayMode.StopAll);
            // Update skips attacking for the full length of the reload clip.
            yield return new WaitForSeconds(anim["recargar_rodilla"].length);
            isReload = false;
        }
    }

    public void Die()
    {
		// Random.Range with ints excludes the upper bound, so it picks any valid index of
		// animsDie.
		anim.CrossFade(animsDie[Random.Range(0,animsDie.Length)], 0.3f, PlayMode.StopAll);
        Destroy(GetComponent<AiLocomotion>());
        Destroy(GetComponent<CharacterController>());
        dead = true;
    }

    public void InPain()
    {
        if(target != null)
        {
            locomotion.RotateToPoint(target.position);
        }
    }	
	public void DecreaseVision() {
		
		// Saves the value that IncreasingVision restores; tempSightDist is 0 while vision is not
		// cut, so a second cut keeps the first value.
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
