/*
 * The first damage the ally takes while the game runs freezes time and shows the failed texture
 * full screen. Return then reloads the current scene and resumes time.
 */
using UnityEngine;

public class Ally_healthController : MonoBehaviour {
	
	
	public Texture2D failed;
	
	private bool end = false;
	private string nivel;
	private float wait_time = 6.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(end){
			// Update still runs with timeScale at zero, so the key can be read while frozen.
			if(Input.GetKeyDown("return")){
		      nivel = Application.loadedLevelName;	
		      Application.LoadLevel(nivel);
		      Time.timeScale = 1;
			}	
		}
	}
	
	/// <summary>
	/// The damage amount is ignored: any hit while not paused ends the level.
	/// </summary>
	void ApplyDamage(float damage) {
		if(!end && Time.timeScale != 0.0f){
		   end = true;
		   Time.timeScale = 0.0f;
		}
	}
	
	void OnGUI() {
		if(end){
		   
		   Rect rect = new Rect(0,0,800, 600);
		   GUI.DrawTexture(rect, failed);
		}
	}
	
}
