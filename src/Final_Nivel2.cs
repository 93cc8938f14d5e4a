/*
 * Level-end trigger without the objective count or alert. Inside radio it loads levelName, first
 * marking objective 0 when the scene is Nivel2_2. If Awake found no player, Update keeps
 * searching. Once the player is found, Update registers it with GameControl and takes the first
 * distance.
 */
using UnityEngine;

	public class Final_Nivel2 : MonoBehaviour {
	
	[HideInInspector]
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
	
	[HideInInspector]
	public float time;
	[HideInInspector]
	public bool llego;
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
	}else{
		// dist is only recomputed while outside the radius. A dist of 0 means no measurement yet
		// and counts as outside.
		if(dist <= this.radio && dist >0.0f){
			if(Application.loadedLevelName == "Nivel2_2"){
				objetivo.ObjetivoCumplido(0);	
			}
			Load();
		}else{
			playerPos = player.transform.position;
			dist = Vector3.Distance(centerObjectPos, playerPos);
		}
	  }
	}
	
	void Load(){
	 Application.LoadLevel(levelName);
	}
}
