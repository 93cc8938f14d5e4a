/*
 * Ends a level when the player comes within radio of this object. When the player is found, the
 * GameControl object is told through UpdateDestroyPlayer whether the player will be destroyed, and
 * unless endLevel is set the player is kept across scene loads. Update measures distance each
 * frame. Inside the radius, Nivel1 needs two completed objectives before it marks objective 0 and
 * loads levelName, and otherwise sets faltan so that OnGUI flashes the alert. Nivel4 marks
 * objective 0 and loads, and other scenes just load.
 */
using UnityEngine;

public class Final_Nivel : MonoBehaviour {
	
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
		}else{
			player = GameObject.FindWithTag("Player");
			
			GameObject gameControl = GameObject.FindWithTag("GameControl");
			
			if(player != null && !endLevel){
				gameControl.transform.SendMessage("UpdateDestroyPlayer", false, SendMessageOptions.RequireReceiver);
			    DontDestroyOnLoad(player);
			}else if(player != null){
				gameControl.transform.SendMessage("UpdateDestroyPlayer", true, SendMessageOptions.RequireReceiver);	
			}
		}
		
	}
	
	
	
	// Update is called once per frame
	void Update () {
		if(player != null){
		    // dist is measured every frame before the radius test, from this object's position. A
		    // dist of exactly 0 counts as outside.
		    playerPos = player.transform.position;
		    centerObjectPos = gameObject.transform.position;
		    dist = Vector3.Distance(centerObjectPos, playerPos);
		    if(dist <= this.radio && dist >0.0f){
				if(Application.loadedLevelName == "Nivel1"){
					if(objetivo.CantObjetivoCumplido() == 2){
						GetLLego();
					}else{
						faltan = true;
					}
				}
				
				else if(Application.loadedLevelName == "Nivel4"){
					objetivo.ObjetivoCumplido(0);
					Load();
				}
				else{
					Load();
				}
			}else{
				faltan = false;
			}
	    }else{
		// Runs when the player was not found or is gone, repeating the GameControl registration
		// done in Awake once a player is found.
		player = GameObject.FindWithTag("Player");
			
			GameObject gameControl = GameObject.FindWithTag("GameControl");
			
			if(player != null && !endLevel){
				gameControl.transform.SendMessage("UpdateDestroyPlayer", false, SendMessageOptions.RequireReceiver);
			    DontDestroyOnLoad(player);
			}else if(player != null){
				gameControl.transform.SendMessage("UpdateDestroyPlayer", true, SendMessageOptions.RequireReceiver);	
			}
	      }
	}
	
	void OnGUI() {
		
		if(player != null && Time.timeScale != 0){
		
	    // Blink cycle. The alert shows for 0.7 s after time and stays hidden until 1.4 s have
	    // passed, then timeCont restarts it. With time 10, it shows until 10.7, and after 11.4 the
	    // next GUI call resets time.
	    if(timeCont){
			time = Time.realtimeSinceStartup;
			timeCont = false;
		}
		
		if(faltan){
		 if(time +0.7 >= Time.realtimeSinceStartup){
		  Rect rect = new Rect(0, 40, 800, 49);
		  GUI.DrawTexture(rect, menssage_Alert);
		 }else{
			if(time + 1.4 < Time.realtimeSinceStartup){
				timeCont = true;
			}
		 }
		}
		}
	}
	
	
	
	void GetLLego(){
		objetivo.ObjetivoCumplido(0);
		Load();
	}
	
	
	void Load(){
	 Application.LoadLevel(levelName);
	}
}
