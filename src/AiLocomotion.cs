/*
 * Moves a character in one of four modes, chosen in Update by priority: following a Seeker path,
 * walking straight to a point, matching another transform's facing, or turning toward a point.
 * Callers start a move with PathToTarget or PathToEnemy, which set the shared position, speed and
 * animation; "Enemy" and "Spot" targets request a path that OnPathComplete stores before setting
 * going, while "Waypoint" sets goTo for a straight walk. Enemy paths keep refreshing through
 * WaitToRepath. When a move finishes, the stored callback receives a short message, and Stop
 * clears the movement flags.
 */
using UnityEngine;
using System.Collections;
using Pathfinding;

/**
 * Moves the character along a computed path, to a waypoint, or rotates it in place.
 */
[RequireComponent (typeof(CharacterController))]
[RequireComponent (typeof(Seeker))]
public class AiLocomotion : MonoBehaviour {
	/// <summary>
	/// The string tells what ended, such as "ReachedEndOfPath", "End of goto" or "end search".
	/// </summary>
	public delegate void OnLocDelegate(string notifying);
	public OnLocDelegate callback;
	
	private Transform target;
	
	private bool rotate;
	private Vector3 rotateTo;
	
	/** How often to recalculate the path, in seconds. */
	public float repathRate = 0.1F;
	
	/** Distance at which the next node of the path is picked. */
	public float pickNextWaypointDistance = 1.0F;
	
	/** Factor of pickNextWaypointDistance used for the last node of the path. */
	public float targetReached = 0.2F;
	
	/** Target position. */
	private Vector3 position = Vector3.zero;
	
	/** Draw debugging information in the Scene view */
	public bool drawGizmos = false;
	
	/** Cached Seeker component */
	protected Seeker seeker;
	
	/** Cached CharacterController component */
	protected CharacterController controller;
	
	/// <summary>
	/// When present, Going moves the character through this; otherwise the CharacterController
	/// moves it.
	/// </summary>
	protected NavmeshController navmeshController;
	
	/** Cached Transform component */
	protected Transform tr;
	
	/** Time when the last path request was started.
	 * \see #repathRate
	 */
	protected float lastPathSearch = -9999;

	/** Current velocity for the character */
	private float speed = 3;
	
	/** Maximum velocity for the character running */
	public float runSpeed  = 5;
	
	/** Maximum velocity for the character walking */
	public float walkSpeed = 2.5F;
	
	/** Rotation speed.
	 * Rotation is calculated using Quaternion.Slerp. This variable represents
	 * the damping, the higher, the faster it will be able to rotate. */
	public float rotationSpeed = 4;
	
	/** True if the path may be recalculated.
	 * \see #repathRate
	 * \see #Repath()
	 */
	public bool canSearch = true;
	
	/** True if the character should move along the path. */
	public bool canMove = true;

	/** Rotation of the character in the previous rotation step */
	private Quaternion lastRotation;

	/** Holds the current path */
	protected int pathIndex;
	/// <summary>
	/// Corner points of the last successful path; pathIndex is the point currently being walked
	/// toward.
	/// </summary>
	protected Vector3[] path;
	
	/// <summary>
	/// Selects the behaviour: "Enemy" repaths continually and can stop within maxDistance, "Spot"
	/// requests one path, and "Waypoint" walks straight with no path.
	/// </summary>
	private string targetType;
	/// <summary>
	/// Update reads the mode flags in the order going, goTo, align, rotate, and runs only the first
	/// one that is set each frame.
	/// </summary>
	private bool going;
	private bool align;
	private bool goTo;
	private bool searching;
	/// <summary>
	/// rotationSpeed from before the running search, put back when the search ends or is stopped.
	/// </summary>
	private float tempRotate;
	
	/// <summary>
	/// For "Enemy" moves, the distance from position at which Going ends the move early.
	/// </summary>
	private float maxDistance;
	
	private Animation anim;
	private string animName;

	public void Awake () {
		seeker = GetComponent<Seeker>();
		controller = GetComponent<CharacterController>();
		navmeshController = GetComponent<NavmeshController>();
		anim = GetComponentInChildren<Animation>();
		tr = transform;
	} 
	
	public void Start () {
	}
	
	public void UpdatePosition (Vector3 ppos) {
		position = ppos;
	}
	
	/// <summary>
	/// Path result from the Seeker. A result that arrives after Stop is dropped. For "Enemy"
	/// targets the next repath is scheduled before the error check, so a failed search is still
	/// retried.
	/// </summary>
	public void OnPathComplete (Path p) {
		if (!canSearch) {
			return;
		}
		if (targetType == "Enemy") {
			StartCoroutine (WaitToRepath());
		}
		if (p.error) {
			return;
		}
		path = p.vectorPath;
		
		//Get the closest point in the path
		//index 0 is the Start point, so we don't have to include it here
		//index 1 is the first point the character should move towards
		
		float minDist = float.PositiveInfinity;
		int farAway = 0;
		// Finds the segment closest to the character and aims at its far end, so a path whose
		// start lies behind the character is joined partway along. Example: standing beside the
		// segment from point 2 to point 3 gives pathIndex 3.
		for (int i=0;i<path.Length-1;i++)
		{
		    //Find the closest point at the current segment, strictly within the bounds of the segment
			float tmpMinDist = Mathfx.DistancePointSegmentStrict(path[i], path[i+1], tr.position);
			if (tmpMinDist < minDist) {
				farAway = 0;
				minDist = tmpMinDist;
				pathIndex = i+1;
			} else if (farAway > 6) {
				break;
			}
		}
		// Re-enables movement that Stop may have cleared; setting going hands the character to
		// Going from the next Update.
		Resume();
		going = true;
	} 
	
	/// <summary>
	/// Waits out whatever is left of repathRate since the last request: with repathRate 0.1 and a
	/// request 0.04 s ago, it waits 0.06 s before calling Repath.
	/// </summary>
	public IEnumerator WaitToRepath(){
		float timeLeft = repathRate - (Time.time-lastPathSearch);
		yield return new WaitForSeconds(timeLeft);
		Repath();
	}
	
	/// <summary>
	/// Clearing canSearch makes Repath keep deferring until Resume or a new PathToTarget or
	/// PathToEnemy sets it again.
	/// </summary>
	public void Stop(){
		canMove = false;
		canSearch = false;
		goTo = false;
		going = false;
	}
	
	public void Resume (){
		canMove = true;
		canSearch = true;
	}
	
	/// <summary>
	/// Stamps the request time first so WaitToRepath measures from now. With no Seeker, a position
	/// equal to Vector3.zero (treated as no target), searching disabled or a search still running,
	/// it only schedules another attempt.
	/// </summary>
	public virtual void Repath  () {
		lastPathSearch = Time.time;
		if (seeker == null || position == Vector3.zero || !canSearch || !seeker.IsDone()) {
			StartCoroutine (WaitToRepath());
			return;
		}
		seeker.StartPath(transform.position,position,OnPathComplete);
	}
	
	/// <summary>
	/// Picks the walk or run speed and crossfades the animation only if it is not already playing,
	/// so repeated calls don't restart it. Repath only requests a path; the result arrives later
	/// through OnPathComplete, after the callback has been stored.
	/// </summary>
	public void PathToTarget(Vector3 pposition, string ptargetType, bool run , OnLocDelegate pcallback, string animation){
		lastPathSearch = Time.time;
		position = pposition;
		targetType = ptargetType;
		animName = animation;
		canSearch = true;
		if (seeker == null){
			return;
		}
		if (run){
			speed = runSpeed;
		} else {
			speed = walkSpeed;
		}
		if (!anim.IsPlaying(animName)){
			anim.CrossFade(animName,0.3f,PlayMode.StopAll);
		}
		// For any other targetType only the position and callback are stored; no mode flag is set,
		// so nothing moves.
		if(targetType == "Enemy" || targetType == "Spot"){
			Repath();
		} else if (targetType == "Waypoint") {
			goTo = true;
		}
		callback = pcallback;
		canSearch = true;
	}
	
	/// <summary>
	/// Works like PathToTarget with type "Enemy", plus maxDist, the radius at which Going stops
	/// short of the target. Repath requests the first path, and OnPathComplete then keeps
	/// scheduling new ones every repathRate.
	/// </summary>
	public void PathToEnemy(Vector3 pposition, bool run, float maxDist, OnLocDelegate pcallback, string animation){
		lastPathSearch = Time.time;
		position = pposition;
		targetType = "Enemy";
		maxDistance = maxDist;
		animName = animation;
		if (seeker == null){
			print("seeker null");
			return;
		}
		if (run){
			speed = runSpeed;
		} else {
			speed = walkSpeed;
		}
		if (!anim.IsPlaying(animName)){
			anim.CrossFade(animName,0.3f,PlayMode.StopAll);
		}
		canSearch = true;
		Repath();
		callback = pcallback;
	}

	/// <summary>
	/// Update runs Rotate only while going, goTo and align are all false.
	/// </summary>
	public void RotateToPoint(Vector3 point){
		rotateTo = point;
		rotate = true;
		
	}

	/// <summary>
	/// Matches the target's rotation rather than turning toward its position.
	/// </summary>
	public void AlignTo(Transform ptarget){
		target = ptarget;
		align = true;
	}
	
	/// <summary>
	/// Started by name so that StopSearch can end it with StopCoroutine using the same name.
	/// </summary>
	public void StartSearch(OnLocDelegate pcallback){
		print("start search");
		callback = pcallback;
		StartCoroutine ("SearchOnPlace");
	}
	
	public void StopSearch(){
		print("stop search");
		if (searching) {
			rotationSpeed = tempRotate;
		}
		searching = false;
		StopCoroutine ("SearchOnPlace");
		rotate = false;
	}
	
	/// <summary>
	/// Turns toward one point, waits 3 s, turns toward a second point, waits 3 s, then calls back.
	/// Both points are fixed world-space offsets from the start position, +3 x and +5.2 z and then
	/// -3 x and +5.2 z, whatever the character's facing. Rotation runs at speed 1 during the search
	/// and StopSearch restores the previous value, at the end or when the search is cut short.
	/// </summary>
	public IEnumerator SearchOnPlace(){
		searching = true;
		tempRotate = rotationSpeed;
		rotationSpeed = 1;
		
		Vector3 point =  tr.position;
		
		point.z += 5.2f;
		point.x += 3.0f;
		
		rotateTo = point;
		
		rotate = true;
		
		// Rotate clears rotate once a frame's slerp leaves the rotation unchanged, and that ends
		// this wait.
		while(rotate){
			yield return null;
		}
		
		yield return new WaitForSeconds(3);
		
		point.x -= 6.0f;
		rotateTo = point;
		rotate = true;
		
		while(rotate){
			yield return null;
		}
		
		yield return new WaitForSeconds(3);
		
		StopSearch();

		if (callback != null) {
			callback.Invoke("end search");
		}
	}
	
	/** Called when the character has reached the end of the path. */
	 public virtual void ReachedEndOfPath () {
		// Stopping all coroutines also cancels a pending WaitToRepath, so an enemy chase stops
		// repathing.
		StopAllCoroutines();
		going = false;
	 	Stop();
	 	callback("ReachedEndOfPath");
	 }
	 
	 /// <summary>
	 /// Only one mode acts per frame; going has priority, so a path in progress holds back goTo,
	 /// align and rotate until it ends.
	 /// </summary>
	 public void Update(){
	 	if (going){
	 		Going();
	 	} else if (goTo){
	 		GoTo();
	 	} else if (align){
	 		Align();
	 	} else if (rotate){
	 		Rotate();
	 	}
	 }
	 
	 private void Going(){
		// Nothing happens until a path exists and canMove is set; Stop clears canMove.
		if (path == null || pathIndex >= path.Length || pathIndex < 0 || !canMove) {
			return;
		}
		
		if (searching){
			StopSearch();
		}
		
		// Path following takes over from the straight-walk and alignment modes.
		align = false;
		goTo = false;
		
		if (!anim.IsPlaying(animName)){
			anim.CrossFade(animName,0.3f,PlayMode.StopAll);
		}
		
		Vector3 currentPosition = path[pathIndex];
		currentPosition.y = tr.position.y;
		// Skips every path point already within pickNextWaypointDistance, compared squared and at
		// the character's height, so several close points can be passed in one frame. Example:
		// with distance 1, a point 0.8 away is skipped.
		while ((currentPosition - tr.position).sqrMagnitude < pickNextWaypointDistance*pickNextWaypointDistance){
			pathIndex++;
			
			// Running past the last point ends the move only within the targetReached radius;
			// otherwise the character keeps walking toward the last point.
			if (pathIndex >= path.Length) {
				float dist = (currentPosition-tr.position).sqrMagnitude;
				if (dist < pickNextWaypointDistance*targetReached*(pickNextWaypointDistance*targetReached)) {
					ReachedEndOfPath();
					return;
				} else {
					pathIndex--;
					break;
				}
			}
			currentPosition = path[pathIndex];
			currentPosition.y = tr.position.y;
		}
		
		//Direction to the next waypoint
		Vector3 dir = currentPosition - tr.position;
		
		//Rotate the character's rotation towards the direction it is moving in
		tr.rotation = Quaternion.Slerp (tr.rotation,Quaternion.LookRotation(dir),rotationSpeed*Time.deltaTime);
		//Only rotate around the Y-axis
		tr.eulerAngles = new Vector3 (0,tr.eulerAngles.y,0);
		
		// Vector3 to go with the direction
		Vector3 forward = this.transform.forward;
		// Speed is scaled by how well the character faces dir: facing it gives full speed, 60
		// degrees off gives half (cos 60 = 0.5), and 90 degrees or more gives zero, so the
		// character turns before it walks.
		forward *= speed;
		
		// Dot u v = |u||v|cos(angle)
		// Scale the forward movement by how well the character faces the direction to go
		forward *= Mathf.Clamp01(Vector3.Dot(dir.normalized,tr.forward));

		// CharacterController.SimpleMove applies gravity itself and ignores the vertical part of
		// the velocity.
		if (navmeshController != null) {
			navmeshController.SimpleMove (tr.position, forward);
		}  else controller.SimpleMove (forward);

		// An enemy chase ends as soon as the character is within maxDistance of position, even
		// partway along the path.
		if (targetType == "Enemy" && Vector3.Distance(tr.position,position) < maxDistance){
			ReachedEndOfPath();
		}
	}
	
	/// <summary>
	/// Straight-line walk with no pathfinding. It counts as arrived within 0.5 units (0.25 compared
	/// squared), then clears goTo and calls back.
	/// </summary>
	private void GoTo(){
		if ((position-tr.position).sqrMagnitude < 0.25){
			goTo = false;
			if (callback != null){
				callback("End of goto");
			}
			return;
		}
		
		align = false;
		going = false;
		
		if (!anim.IsPlaying(animName)){
			anim.CrossFade(animName,0.3f,PlayMode.StopAll);
		}
		
		Vector3 dir = position - tr.position;
		
		tr.rotation = Quaternion.Slerp (tr.rotation,Quaternion.LookRotation(dir),rotationSpeed*Time.deltaTime);
		//Only rotate around the Y-axis
		tr.eulerAngles = new Vector3 (0,tr.eulerAngles.y,0);
		
		// Vector3 to go with the direction
		Vector3 forward = this.transform.forward;
		forward *= speed;
		
		// Dot u v = |u||v|cos(angle)
		// Scale the forward movement by how well the character faces the direction to go
		forward *= Mathf.Clamp01(Vector3.Dot(dir.normalized,tr.forward));
		
		// GoTo moves only through the CharacterController, never through the NavmeshController.
		controller.SimpleMove(forward);
	}
	
	/// <summary>
	/// Ends when the two sets of Euler angles print as the same text, so they have to match as
	/// formatted, not exactly.
	/// </summary>
	private void Align (){
		if (target == null){
			return;
		}
		
		tr.rotation = Quaternion.Slerp (tr.rotation, target.rotation, rotationSpeed*Time.deltaTime);
		//Only rotate around the Y-axis
		tr.eulerAngles = new Vector3 (0,tr.eulerAngles.y,0);
		
		if (tr.rotation.eulerAngles.ToString() == target.rotation.eulerAngles.ToString()) {
			align = false;
			target = null;
		}
	}
	
	/// <summary>
	/// Turns at twice rotationSpeed and ends once a frame's slerp leaves the rotation unchanged,
	/// either because the facing matches or because the frame's step is too small to change it.
	/// </summary>
	public void Rotate(){
		Vector3 dir = rotateTo - tr.position;
		
		//Rotate the character's rotation towards the point
		lastRotation = tr.rotation;
		tr.rotation = Quaternion.Slerp (tr.rotation,Quaternion.LookRotation(dir),rotationSpeed*2*Time.deltaTime);
		//Only rotate around the Y-axis
		tr.eulerAngles = new Vector3 (0,tr.eulerAngles.y,0);
		
		//Stop when the rotation no longer changes
		if( lastRotation == tr.rotation){
			rotate = false;
			return;
		}
	}
	
	/** Draws the direction to the current node in blue and the reach radius around it in yellow.
	 * \see #drawGizmos
	 */
	public void OnDrawGizmos () {
		if (!drawGizmos || path == null || pathIndex >= path.Length || pathIndex < 0) {
			return;
		}
		
		Vector3 dir = this.path[pathIndex];
		dir.y = tr.position.y;
		Debug.DrawLine (transform.position, dir, Color.blue);
		
		float n = pickNextWaypointDistance;
		
		// The last point uses the smaller reach radius pickNextWaypointDistance*targetReached, for
		// example 1 * 0.2 = 0.2.
		if (pathIndex == path.Length-1){
			n *= targetReached;
		}
		 Vector3 dot = dir + n * new Vector3(1, 0, 0);
		 
		// Steps of 0.1 radians draw 63 segments of the circle; the line after the loop closes it
		// back to the starting point.
		for (float i = 0; i < 2 * Mathf.PI; i += 0.1F) {
			 Vector3 forward = dir + new Vector3(Mathf.Cos(i) * n, 0, Mathf.Sin(i) * n);
			 Debug.DrawLine(dot, forward, Color.yellow);
			 dot = forward;
		 }

		 Debug.DrawLine(dot, dir + n * new Vector3(1, 0, 0), Color.yellow);
	}
	
}
