/*
 * Counts frames over stretches of at least one second of real time, then writes average frame time
 * and frames per second into a GUIText created on first use and destroyed when disabled.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour {
	
	private float updateInterval = 1.0f;
	
	private GUIText gui;
	private double lastInterval; // Last interval end time
	private int frames = 0; // Frames over current interval
	
	void Start() {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}

	// Destroy gui when disabled
	void OnDisable() {
		if (gui) {
			DestroyImmediate(gui.gameObject);
		}
	}
	
	void Update() {
		++frames;
		
		double timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval) {
			if (!gui) {
				GameObject go = new GameObject("FPS Display", typeof(GUIText));
				go.hideFlags = HideFlags.HideAndDontSave;
				go.transform.position = new Vector3(0f, 0f, 0f);
				gui = go.guiText;
				
				gui.pixelOffset = new Vector2(100, 300);
			}
			
			// Example: 90 frames over 1.5 seconds gives 60 FPS and 16.7 ms; the Max keeps the
			// division finite when fps is 0.
			double fps = frames / (timeNow - lastInterval);
			float ms = 1000.0f / Mathf.Max((float)fps, 0.00001f);
			gui.text = ms.ToString("f1")+"ms " + fps.ToString("f2") + "FPS";
			frames = 0;
			lastInterval = timeNow;
		}
	}
}
