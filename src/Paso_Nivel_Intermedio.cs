/*
 * Level exit that, once exactly cantObjeChek objectives are completed and the player is within
 * radio, tells the GameControl object whether this is the final exit, keeps the player across the
 * load and loads levelName. The player is searched for by tag every frame until found.
 */
using UnityEngine;

public class Paso_Nivel_Intermedio : MonoBehaviour {
	
	public float radio;
	public string levelName = string.Empty;
	public int cantObjeChek;
	public bool endLevel;
	public Panel_Objectivos objetivos = new Panel_Objectivos();
	
	Transform centerObject;
	[HideInInspector]
	public float dist;
	[HideInInspector]
	public Vector3 playerPos;
	[HideInInspector]
	public Vector3 centerObjectPos;
	
	[HideInInspector]
	public GameObject player;
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
		
		if(player !=null)
		{
			playerPos = player.transform.position;
			centerObjectPos = this.gameObject.transform.position;
			dist = Vector3.Distance(centerObjectPos, playerPos);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		if(player != null)
		{
			// The distance is measured every frame, so the exit tests where the player is now.
			dist = Vector3.Distance(centerObjectPos, player.transform.position);
			if(objetivos.CantObjetivoCumplido() ==  cantObjeChek)
			{
				if(dist <= radio)
				{
					GameObject gameControl = GameObject.FindWithTag("GameControl");
					
					if(!endLevel)
					{
						// RequireReceiver makes a missing UpdateDestroyPlayer handler an error.
						gameControl.SendMessage("UpdateDestroyPlayer", false, SendMessageOptions.RequireReceiver);
					}
					else
					{
						gameControl.SendMessage("UpdateDestroyPlayer", true, SendMessageOptions.RequireReceiver);
					}
					DontDestroyOnLoad(player);
					Application.LoadLevel(levelName);
				}
				else
				{
					playerPos = player.transform.position;
					centerObjectPos = this.gameObject.transform.position;
					dist = Vector3.Distance(centerObjectPos, playerPos);
				}
			}
		}
		else
		{
			player = GameObject.FindWithTag("Player");
			
			if(player !=null)
			{
				playerPos = player.transform.position;
				centerObjectPos = this.gameObject.transform.position;
				dist = Vector3.Distance(centerObjectPos, playerPos);
			}
		}
	}
}
