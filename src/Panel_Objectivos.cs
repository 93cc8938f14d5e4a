/*
 * Draws an objectives checklist that Tab shows or hides, with each objective's text and a done or
 * not-done icon. An objective after the first appears only once the one before it is done, and
 * then stays visible. Other scripts mark objectives with ObjetivoCumplido and count them with
 * CantObjetivoCumplido.
 */
using UnityEngine;

public class Panel_Objectivos : MonoBehaviour {
		
		/// <summary>
		/// Indexed in parallel with description, so secundario, visibilidad and cumplido must each
		/// be at least as long as description.
		/// </summary>
		public string[] description;
		public bool[] secundario;
		public bool[] visibilidad;
		public bool[] cumplido;
		public Texture2D background;
		public Texture2D enable;
		public Texture2D disable;
		public GUISkin mySkin;
	
	
	[HideInInspector]
	public int id;
	public bool see;
	private Event e;
	public AudioClip clip;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnGUI(){
		if(Time.timeScale!=0){
			e = Event.current;
			if(e.keyCode == KeyCode.Tab && Event.current.type == EventType.keyDown){
				if(!see){
					see = true;
				}else{
					see = false;
				}
			}
			
			if(see){
			// Fixed pixel layout, 23 px per row, so row 2's icon sits at y 86 (40 + 2*23).
			// Secondary rows after the first are indented 15 px.
			Rect rect = new Rect (563, 0, 237, 200);
			GUI.DrawTexture(rect,background);
			
			float space;
			
			for(int i=0; i<description.Length; i++){
				if(secundario[i] && i>0){
					space = 15;
				}else{
					space = 0;
				}
					
				if(i==0){	
					if(!cumplido[i]){
						Rect rect1 = new Rect (570+space, 40+(i*23), 16, 16);
						GUI.DrawTexture(rect1,disable);
					}else{
						Rect rect1 = new Rect (570+space, 40+(i*23), 16, 16);
						GUI.DrawTexture(rect1,enable);
					}
					
					GUI.skin = mySkin;
					Rect rect2 = new Rect (590+space, 38+(i*23), 210, 20);
					GUI.Label(rect2,description[i]);
				}
				
				else{
					
					// Once the previous objective is done, visibilidad latches true, so the row
					// stays visible.
					if(visibilidad[i] || cumplido[i-1] == true){
						
						visibilidad[i] = true;
							
						if(!cumplido[i]){
							Rect rect1 = new Rect (570+space, 40+(i*23), 16, 16);
							GUI.DrawTexture(rect1,disable);
						}else{
							Rect rect1 = new Rect (570+space, 40+(i*23), 16, 16);
							GUI.DrawTexture(rect1,enable);
						}
					
						GUI.skin = mySkin;
						Rect rect2 = new Rect (590+space, 38+(i*23), 210, 20);
						GUI.Label(rect2,description[i]);
					}
				}
			}
		}
	}
  }
	
	
	/// <summary>
	/// Also opens the panel and plays clip, which needs an AudioSource on this object.
	/// </summary>
	public void ObjetivoCumplido(int id){
			cumplido[id] = true;
			see = true;
		    audio.clip = clip;
		    audio.Play();
	}
	
	public int CantObjetivoCumplido(){
			int cont = 0;
			for(int i=0; i<cumplido.Length; i++){
				if(cumplido[i]){
					cont++;
				}
			}
			return cont;
	}
}
