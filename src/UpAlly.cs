/*
 * Moves an allied soldier between waypoints on cues from the level controller. Awake registers
 * NotifierLevel with LevelController5 under "ally", and a "NextPoint" cue starts a run to the next
 * waypoint. On arrival, AiLocomotion calls LocomotionComplete, which continues straight on for
 * indices listed in consecutiveWaypoints, crouches to wait for the next cue, or calls Die at the
 * last waypoint.
 */
using System;
using UnityEngine;

public class UpAlly : MonoBehaviour
{
	public enum Action
	{
		idle,
		walking,
		runing,
		searching
	}
    public int id;
	public GameObject[] waypoints;
	/// <summary>
	/// Example: with four waypoints and {1}, one cue runs to 1 and on to 2, where the soldier
	/// crouches; the next cue runs to 3, the last, and Die plays.
	/// </summary>
	public int[] consecutiveWaypoints;
	/// <summary>
	/// Starts at 0, so the first cue targets waypoints[1].
	/// </summary>
	private int posWaypoint;
	private Transform target;
	public string[] tags;
	public float sightDist = 50f;
	public float fov = 60f;
	public Action actionState;
    private AiLocomotion locomotion;
	private AnimationController animate;
	public float disappearingTime = 5f;
	private bool disappearing;
	private Color myColor = Color.white;

	private void Awake()
	{
		locomotion = GetComponent<AiLocomotion>();
		animate = GetComponent<AnimationController>();
		// An object tagged "LevelController" carrying LevelController5 must exist at Awake.
		GameObject levelController = GameObject.FindWithTag("LevelController");
		this.id = levelController.GetComponent<LevelController5>().Register(this.NotifierLevel, "ally");
	}
	private void Start()
	{
	}
	private void Update()
	{
	}
    private void NextWayPoint()
    {
        if (this.posWaypoint < this.waypoints.Length - 1)
        {
            this.posWaypoint++;
        }
        else
        {
            return;
        }
        this.actionState = Action.runing;
        this.locomotion.PathToTarget(this.waypoints[this.posWaypoint].transform.position, "Waypoint", true, this.LocomotionComplete, "correr");
    }
	public void LocomotionComplete(string notifying)
	{
		this.actionState = Action.idle;
		if (this.posWaypoint < this.waypoints.Length - 1)
		{
			bool consecutive = false;
			for (int i = 0; i < this.consecutiveWaypoints.Length; i++)
			{
				if (this.consecutiveWaypoints[i] == this.posWaypoint)
				{
					consecutive = true;
					break;
				}
			}
			if (consecutive)
			{
				this.NextWayPoint();
			}
			else
			{
                this.locomotion.AlignTo(this.waypoints[this.posWaypoint].transform);
                this.Agacharse();
			}
		}
		else
		{
			this.Die();
		}
	}
    private void Agacharse()
    {
        print("Agacharse!!!");
        this.animate.PlayAnim("agacharse", WrapMode.Once);
    }
	public void NotifierLevel(string action)
	{
		if (action == "NextPoint" && this.posWaypoint < this.waypoints.Length - 1)
		{
			this.NextWayPoint();
		}
	}
	public void Die()
	{
		print("entro a la funcion Die");
		animate.PlayAnim("morir_dePie", WrapMode.Once);
		disappearing = true;
	}
}
