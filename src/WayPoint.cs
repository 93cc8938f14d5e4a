/*
 * Holds a name and neighbour names for a path point; it runs no logic.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour
{
	public string id = "Waypoint";
	public string nextPoint = string.Empty;
	public string prevPoint = string.Empty;
	private void Start()
	{
	}
	private void Update()
	{
	}
}
