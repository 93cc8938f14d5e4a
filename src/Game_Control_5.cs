/*
 * Counts remaining enemies through Decrementar_Enemigo and, once the count hits exactly zero,
 * completes objectives chosen by level name; uno ensures this runs once.
 */
using UnityEngine;

public class Game_Control_5 : MonoBehaviour {

	public int cantidad_Enemigos;
	public bool uno = true;
	public string levelName = string.Empty;
	[HideInInspector]
	public bool change;
	
	float tim;
	public Panel_Objectivos objetivos = new Panel_Objectivos();
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(cantidad_Enemigos == 0 && uno)
		{
			if(Application.loadedLevelName == "Nivel5")
			{
				objetivos.ObjetivoCumplido(2);
			}
			else if(Application.loadedLevelName == "Nivel4")
			{
				objetivos.ObjetivoCumplido(1);
				objetivos.ObjetivoCumplido(0);
				change = true;
			}
			else
			{
				objetivos.ObjetivoCumplido(1);
			}
			
			
			uno = false;
			tim = Time.timeSinceLevelLoad;
		}
		
		// Only Nivel4 moves on, loading levelName two seconds of level time after its last enemy
		// falls.
		if(change && Application.loadedLevelName == "Nivel4" && tim +2 < Time.timeSinceLevelLoad)
		{
			Application.LoadLevel(levelName);
		}
	}
	
	public void Decrementar_Enemigo ()
	{
		cantidad_Enemigos--;
	}
	
	public int getCantEnemy()
	{
		return cantidad_Enemigos;
	}
	/// <summary>
	/// Completes objective 1 directly, without waiting for the enemy count.
	/// </summary>
	public void SetCumpli1 ()
	{
		objetivos.ObjetivoCumplido(1);
	}
}
