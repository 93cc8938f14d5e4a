/*
 * Shows a loading screen while a level loads in the background. Start gets the level name from the
 * object tagged GameControl through a one-slot array, then starts an asynchronous load, and the
 * object survives the scene change. Until the load finishes, Update moves a highlighted dot
 * through three positions every half second and OnGUI draws them; once it is done, the object
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Cargar : MonoBehaviour {
	public Texture2D background;
	public Texture2D point1;
	public Texture2D point1a;
	
	private Texture2D punto1;
	private Texture2D punto2;
	private Texture2D punto3;

	private int index;
	private float currentTime;
	private float changeTime = 0.5f;
	public AsyncOperation async;
	
	//Level to load
	public string levelToLoad = string.Empty;
	
	[HideInInspector]
	public int count;
	
	[HideInInspector]
	public int count1;
	
	[HideInInspector]
	public bool destroy;
	
	[HideInInspector]
	public float time;
	
	[HideInInspector]
	public bool timeCont;
	
	[HideInInspector]
	public bool isDone;


	IEnumerator Start() {
		punto1 = point1a;
		punto2 = point1;
		punto3 = point1;
		// Don't destroy the object this script is attached to
		DontDestroyOnLoad(gameObject);
		// Get the level to load from the game control script
		GameObject control = GameObject.FindWithTag("GameControl");
		// The array carries the level name back from the GetLoadTo receiver; its first slot is
		// read as the name.
		string[] loadTo = new string[1];
		control.SendMessage("GetLoadTo",loadTo);
		levelToLoad =  loadTo[0];
		
		// Start Loading the scene
		async =  Application.LoadLevelAsync(levelToLoad);
		
		yield return async;
	}

	void Update() {
		if(!async.isDone){
			  if (currentTime >= changeTime) {
				// index runs 0, 1, 2, 3 and then wraps; both 2 and 3 highlight the third dot, so
				// that dot stays lit twice as long.
				if (index<3){
					index++;
				} else {index= 0;}
				if (index==0){
					punto1 = point1a;
					punto2 = point1;
					punto3 = point1;
				} else if (index== 1){
					punto1 = point1;
					punto2 = point1a;
					punto3 = point1;
				} else {
					punto1 = point1;
					punto2 = point1;
					punto3 = point1a;
				}
				
				currentTime = 0;
			} 
		}else {
			Destroy(gameObject);
		}
		currentTime+=Time.deltaTime;
	}

	void OnGUI(){
		if(!async.isDone){
		 	GUI.DrawTexture (new Rect (0, 0, 800, 600), background);                                                                                   
		    GUI.DrawTexture (new Rect (455, 510, 9, 9), punto1);
			GUI.DrawTexture (new Rect (464, 510, 9, 9), punto2);
			GUI.DrawTexture (new Rect (473, 510, 9, 9), punto3);
		}
	}
}
