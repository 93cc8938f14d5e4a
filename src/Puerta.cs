/*
 * Opens a door by cross-fading to the Puerta_nivel3 animation once the completed objective count
 * equals cantObj; abrir keeps it from replaying.
 */
using UnityEngine;

public class Puerta : MonoBehaviour {
	
	Animation anim;
	public int cantObj;
	bool abrir = true;
	public Panel_Objectivos objetivos = new Panel_Objectivos();
	
	// Use this for initialization
	void Start () {
		anim = GetComponentInChildren<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(objetivos.CantObjetivoCumplido() == cantObj && abrir)
		{
			anim.CrossFade("Puerta_nivel3", 0.3f, PlayMode.StopAll);
			abrir = false;
		}
	}
}
