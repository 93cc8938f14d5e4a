/*
 * Stand-in for the engine's standard blur image effect: there is no renderer, so it only keeps
 * the spread that DeadCamera raises.
 */
using UnityEngine;

public class BlurEffect : MonoBehaviour
{
	public float blurSpread = 0.6f;
}
