/*
 * Tags this object as an Objective while its objective, numbered from 1, is visible and not yet
 * completed, and untags it otherwise.
 */
using UnityEngine;

public class Objetivos_Radar : MonoBehaviour {
	
	public int numeroObjetivo;
	public Panel_Objectivos objetivos = new Panel_Objectivos();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!objetivos.cumplido[numeroObjetivo-1] && objetivos.visibilidad[numeroObjetivo-1])
		{
			this.gameObject.tag = "Objective";
		}
		else
		{
			this.gameObject.tag = "Untagged";
		}
	}
}
