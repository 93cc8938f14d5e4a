/*
 * Level-end trigger whose check runs in OnGUI. Update only finds the player and registers it with
 * GameControl. Within radio, two or more completed objectives load levelName and mark objective 2.
 * With fewer, the alert blinks and distance keeps being measured.
 */
using UnityEngine;

public class Final_Nivel1 : MonoBehaviour {
	
	public Transform centerObject; 
	
	[HideInInspector]
	public float dist;
	[HideInInspector]
	public Vector3 playerPos;
	[HideInInspector]
	public Vector3 centerObjectPos;
	
	[HideInInspector]
	public GameObject player;
	
	public float radio;
	public bool endLevel;
	
	[HideInInspector]
	private static float timeScale;
	
	[HideInInspector]
	public bool paused;
	[HideInInspector]
	public float count;
	[HideInInspector]
	public bool isPlaying;
	[HideInInspector]
	public bool state = true;
	
	public Texture2D menssage_Alert;
	[HideInInspector]
	public float time;
	[HideInInspector]
	public bool llego;
	[HideInInspector]
	public bool faltan;
	[HideInInspector]
	public bool timeCont;
	
	
	public string levelName = "";
	public Panel_Objectivos objetivo = new Panel_Objectivos();
	// Use this for initialization
	void Awake () {
		player = GameObject.FindWithTag("Player");
		
		if(player != null){
			GameObject gameControl = GameObject.FindWithTag("GameControl");
			
			if(!endLevel){
				gameControl.transform.SendMessage("UpdateDestroyPlayer", false, SendMessageOptions.RequireReceiver);
			    DontDestroyOnLoad(player);
			}else{
				gameControl.transform.SendMessage("UpdateDestroyPlayer", true, SendMessageOptions.RequireReceiver);	
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		if(player != null){
			playerPos = player.transform.position;
	
			centerObjectPos = gameObject.transform.position;
	
			dist = Vector3.Distance(centerObjectPos, playerPos);
		}
	}
	
	
	
	// Update is called once per frame
	void Update () {
	    if(player == null){
			player = GameObject.FindWithTag("Player");
			
			if(player != null){
				GameObject gameControl = GameObject.FindWithTag("GameControl");
				
				if(!endLevel){
					gameControl.transform.SendMessage("UpdateDestroyPlayer", false, SendMessageOptions.RequireReceiver);
					DontDestroyOnLoad(player);
				}else{
					gameControl.transform.SendMessage("UpdateDestroyPlayer", true, SendMessageOptions.RequireReceiver);	
				}
				
				playerPos = player.transform.position;
	
				centerObjectPos = gameObject.transform.position;
	
				dist = Vector3.Distance(centerObjectPos, playerPos);
			}
	    }
	}
	
	/// <summary>
	/// OnGUI can run several times per frame, once for each GUI event, so distance is measured on
	/// each call.
	/// </summary>
	void OnGUI() {
		
		if(player != null && Time.timeScale != 0){
		
			// Unlike the other level-end triggers, this test lets a dist of 0 through, so an
			// unmeasured distance counts as inside.
			if(dist <= this.radio){
				if(objetivo.CantObjetivoCumplido()>=2){
					Application.LoadLevel(levelName);
					// Still runs after LoadLevel, because the call does not stop this method.
					objetivo.ObjetivoCumplido(2);
				}else{
					
					// Same 0.7 s on, 1.4 s cycle as the alert in Final_Nivel.
					if(timeCont){
					    time = Time.realtimeSinceStartup;
					    timeCont = false;
				    }
		
					if(time + 0.7 >= Time.realtimeSinceStartup){
		               Rect rect = new Rect(0, 40, 800, 49);
		               GUI.DrawTexture(rect, menssage_Alert);
					}else{
						if(time + 1.4 < Time.realtimeSinceStartup){
							timeCont = true;
						}
					}
					playerPos = player.transform.position;
	
				    centerObjectPos = gameObject.transform.position;
	
				    dist = Vector3.Distance(centerObjectPos, playerPos);
				}
			}else{
			    playerPos = player.transform.position;
	
				centerObjectPos = gameObject.transform.position;
	
				dist = Vector3.Distance(centerObjectPos, playerPos);
			 }
	    }
	}
}
