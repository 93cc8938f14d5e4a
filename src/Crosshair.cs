/*
 * Hides the system cursor and draws a crosshair texture centred on the screen on each GUI pass,
 * unless time is paused or ShowCrosshair(false) was called.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {
	
	public Texture2D crosshairTexture;
	
	private Rect position;
	bool show = true;
	
	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		position = new Rect(
			(Screen.width - crosshairTexture.width) / 2,
			(Screen.height - crosshairTexture.height) / 2,
			crosshairTexture.width,
			crosshairTexture.height);
	}
	
	public void ShowCrosshair(bool info)
	{
		show = info;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
		if(Time.timeScale != 0 && show)
			GUI.DrawTexture(position, crosshairTexture);
	}
}
