/*
 * Plays a random footstep clip with volume from the character's speed, and a landing clip at a
 * fixed 0.3 volume.
 */
using UnityEngine;

public class SoundEffectController : MonoBehaviour {
	public AudioSource footAudioSource;
	public AudioClip[] footsteps;
	public AudioClip land;

	public void  OnFootStrike (){

		CharacterController characterController = GetComponent<CharacterController>();
		// Speed 5 gives volume 0.5; 10 or more clamps to 1.
		float volume = Mathf.Clamp01(0.1f * characterController.velocity.magnitude);
		footAudioSource.PlayOneShot(footsteps[Random.Range(0, footsteps.Length)], volume);

	}

	public void  OnLand (){
		footAudioSource.PlayOneShot(land, 0.3f);
	}
}
