/*
 * Wraps the first child Animation so a caller can crossfade into a clip with a chosen wrap mode;
 * the previous clip's mode is reset to the default so the one-off setting doesn't stay on it.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
	private Animation anim;
	public int posture;
	private string currentAnim = "correr";


	// Use this for initialization
	void Start () {
		anim = GetComponentInChildren<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StopAnim (){
		anim.Stop();
	}

	public void PlayAnim(string animation, WrapMode wmode){
		if (anim.isPlaying){
			anim[currentAnim].wrapMode = WrapMode.Default;
		}
		anim[animation].wrapMode = wmode;
		anim.CrossFade(animation, 0.1f, PlayMode.StopAll);
		currentAnim = animation;
	}
}
