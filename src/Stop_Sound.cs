/*
 * Pauses this object's AudioSource while timeScale is zero, and calls Play once when time resumes.
 * StopSound, sent by Parche when the player dies, stops it.
 */
using UnityEngine;

public class Stop_Sound : MonoBehaviour {
	
	private bool sound;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0.0f){
			audio.Pause();
			sound = true;
		}else{
			if(sound){
				audio.Play();
				sound = false;
			}
		}
	}
	
	void StopSound(){
		audio.Stop();
	}
}
