/*
 * Walks a character along the waypoints array with CharacterController.SimpleMove, turning toward
 * each point and switching clips as it passes points. changeAnimPoint gives the clip for each
 * index, with an empty entry meaning defaultAnim. A non-default clip plays through before a later
 * change takes effect. At the end of the path it either crossfades to finalAnimation and stops, or
 * returns to the first waypoint and starts again.
 */
using UnityEngine;

public class Desembarco : MonoBehaviour
{
	public GameObject[] waypoints;
	/// <summary>
	/// Indexed by pathIndex, so it needs an entry for every waypoint.
	/// </summary>
	public string[] changeAnimPoint;
	private int pathIndex;
	public float pickNextWaypointDistance = 0.5f;
	public float targetReached = 0.2f;
	public float speed = 3f;
	public float rotationSpeed = 4f;
	private bool paused;
	private bool move = true;
	private CharacterController controller;
	private Animation anim;
	public string finalAnimation = string.Empty;
	public string defaultAnim = "correr";
	private string currentAnim = string.Empty;
	private string postponedAnim = string.Empty;
	private bool atLeastOne;
	private bool firstCall;
	private void Start()
	{
		this.anim = GetComponentInChildren<Animation>();
		this.controller = GetComponent<CharacterController>();
		currentAnim = defaultAnim;
	}
	private void Update()
	{
		if (!this.move || this.paused)
		{
			return;
		}
		Going();
	}
	public void Stop()
	{
		this.paused = false;
		this.move = false;
		this.pathIndex = 0;
	}
	public void Resume()
	{
		this.paused = false;
		this.move = true;
	}
	public void Pause()
	{
		this.paused = true;
		this.move = false;
	}
	/// <summary>
	/// While a non-default clip is still owed a full play (atLeastOne), the next choice is stored
	/// in postponedAnim, and Going applies it when that clip stops.
	/// </summary>
	private void CheckAnim()
	{
		if (this.currentAnim != this.defaultAnim && this.atLeastOne)
		{
			print("atleastone");
			this.postponedAnim = this.changeAnimPoint[this.pathIndex];
			if (this.postponedAnim == string.Empty)
			{
				this.postponedAnim = this.defaultAnim;
			}
		}
		else if (currentAnim != this.changeAnimPoint[this.pathIndex])
		{
			this.currentAnim = this.changeAnimPoint[this.pathIndex];
			if (this.currentAnim == string.Empty)
			{
				this.currentAnim = this.defaultAnim;
			}
			else
			{
				this.atLeastOne = true;
				// firstCall keeps Going from clearing atLeastOne on the frame before the new clip
				// has started.
				this.firstCall = true;
			}
		}
	}
	private void EndOfPath()
	{
		this.Stop();
		if (this.finalAnimation != string.Empty)
		{
			this.anim.CrossFade(this.finalAnimation, 0.3f, PlayMode.StopAll);
		}
		else
		{
			// Stop has already reset pathIndex to 0, so this places the character on the first
			// waypoint and the walk begins again.
			transform.position = this.waypoints[this.pathIndex].transform.position;
			this.Resume();
		}
	}
	private void Going()
	{
		if (!this.anim.IsPlaying(this.currentAnim))
		{
			if (!this.firstCall && this.atLeastOne)
			{
				this.atLeastOne = false;
			}
			if (this.postponedAnim != string.Empty)
			{
				if (this.postponedAnim != this.defaultAnim)
				{
					this.atLeastOne = true;
					this.firstCall = true;
				}
				this.currentAnim = this.postponedAnim;
				this.postponedAnim = string.Empty;
			}
			this.anim.CrossFade(this.currentAnim, 0.3f, PlayMode.StopAll);
			if (this.firstCall)
			{
				this.firstCall = false;
			}
		}
		Vector3 currentPosition = this.waypoints[this.pathIndex].transform.position;
		currentPosition.y = transform.position.y;
		// Distances ignore height. With pickNextWaypointDistance 0.5, points within 0.5 units
		// count as passed, and several close points can be passed in one frame.
		while ((currentPosition - transform.position).sqrMagnitude < this.pickNextWaypointDistance * this.pickNextWaypointDistance)
		{
			this.CheckAnim();
			this.pathIndex++;
			if (this.pathIndex >= this.waypoints.Length)
			{
				if ((currentPosition - transform.position).sqrMagnitude < this.pickNextWaypointDistance * this.targetReached * (this.pickNextWaypointDistance * this.targetReached))
				{
					this.EndOfPath();
					return;
				}
				this.EndOfPath();
				break;
			}
			else
			{
				currentPosition = this.waypoints[this.pathIndex].transform.position;
				currentPosition.y = transform.position.y;
			}
		}

		Vector3 dir = currentPosition - transform.position;
		transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), this.rotationSpeed * Time.deltaTime);
		// Keeps only the yaw so the body stays upright.
		transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
		Vector3 forward = transform.forward;
		forward *= this.speed;
		// Scales speed by how well the body faces the point: 0 at 90 degrees or more, and 0.5 at
		// 60 degrees, so the character turns before it walks.
		forward *= Mathf.Clamp01(Vector3.Dot(dir.normalized, transform.forward));
		this.controller.SimpleMove(forward);
	}
}
