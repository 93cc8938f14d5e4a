/*
 * On the main camera: FadeOut, sent by DeadCamera, darkens the screen by drawing fadeTexture over
 * it with a rising opacity, reaching speeds[1] after speeds[0] seconds of game time.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour {
	
	public Texture2D fadeTexture;
	
	private float alpha;
	private float target;
	private float rate;
	
	void FadeOut(float[] speeds) {
		target = speeds[1];
		rate = speeds[1] / speeds[0];
	}
	
	void Update() {
		alpha = Mathf.Clamp(alpha + rate * Time.deltaTime, 0, target);
	}
	
	void OnGUI() {
		if (alpha > 0) {
			GUI.color = new Color(1, 1, 1, alpha);
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
			GUI.color = Color.white;
		}
	}
}
