/*
 * Death screen: over four seconds it grows the blur and starts a main-camera fade at the
 * two-second mark. It then freezes time and shows a random failure texture until Return reloads
 * the level.
 */
using UnityEngine;

public class DeadCamera : MonoBehaviour {

	bool fadeStarted = false;

	float time;

	bool paint = false;

	public Texture[] failedTextures;
	
	Texture chooseTexture;

	public Texture damage;

	float time_sec = 4f;

	string scene = string.Empty;

	BlurEffect blur;

	// Use this for initialization
	void Start () {
		this.blur = GetComponent< BlurEffect>();
		time = Time.time;
		camera.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		// The rate is 1 per 2 seconds, so blurSpread grows by 2 over the four seconds.
		this.blur.blurSpread += Time.deltaTime / (time_sec / 2);
		if( Time.time > time + time_sec - 2f && !fadeStarted) {
			fadeStarted = true;
			float[] speeds = new float[] {2f, 1f};

			Camera.mainCamera.SendMessage("FadeOut", speeds);
		}
		if(Time.time > time + time_sec && !paint) {
			scene = Application.loadedLevelName;

			// Only the name part before the first underscore is reloaded, e.g. Level2_b becomes
			// Level2.
			string[] split = scene.Split('_');

			scene = split[0];

			chooseTexture= failedTextures[Random.Range(0, failedTextures.Length)];

			paint = true;
			Time.timeScale = 0;
		}

		if(Input.GetKeyDown("return") && paint) {
			Application.LoadLevel(scene);
			Time.timeScale = 1;
		}
	}

	void OnGUI() {
	
		if(this.paint) {
			GUI.DrawTexture(new Rect(0, 0, 800, 600), this.chooseTexture);
		}
		else
			GUI.DrawTexture(new Rect(0, 0, 800, 600), this.damage);
	}
}
