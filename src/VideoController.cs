/*
 * Plays a list of movie textures in turn, with their audio, on a GUITexture tagged VideoPlayer,
 * and loads nextScene after the last one. Each clip's duration is counted down to decide when to
 * move on, and Escape skips ahead early.
 */
using UnityEngine;

public class VideoController : MonoBehaviour {
	
	public MovieTexture[] videos;
	private GUITexture projector;
	private int current;

	public string nextScene;

	void Awake() {
		projector = GameObject.FindWithTag("VideoPlayer").GetComponent<GUITexture>();
		Screen.showCursor = false;
	}

	void Start() {
		if(videos.Length > 0) {
			videoTime = videos[current].duration;
			videos[current].Play();
			audio.clip = videos[current].audioClip;
			audio.Play();
		}
	}

	private float videoTime;
	void Update() {
		if(videoTime > 0) {
			videoTime-= Time.deltaTime;
		}
		else {
			if((videos.Length - 1) > current) {
				current++;
				projector.texture = videos[current];
				videoTime = videos[current].duration;
				audio.clip = videos[current].audioClip;
				// A clip that is not ready yet is assigned but not started, and its countdown
				// still runs.
				if(videos[current].isReadyToPlay) {
					videos[current].Play();
					audio.Play();
				}
			}
			else if(nextScene != null) {
				Application.LoadLevel(nextScene);
			}
			else {
				Debug.LogError("The next scene is not defined"); 
			}
		}
	}

	void OnGUI() {
		Event e = Event.current;
		if(e.type == EventType.KeyDown && e.keyCode == KeyCode.Escape) {
			// Pausing first stops the skipped clip; on the last clip Escape loads nextScene at
			// once.
			videos[current].Pause();

			if((videos.Length - 1) > current) {
				current ++;
				videoTime = videos[current].duration;
				projector.texture = videos[current];
				audio.clip = videos[current].audioClip;
				videos[current].Play();
				audio.Play();
			}
			else {
				Application.LoadLevel(nextScene);
			}
		}
	}
}
