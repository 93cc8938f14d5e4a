/*
 * Watches the player for two objectives and reports each to the objectives panel once: index 0
 * when health reads exactly 100, and index 1 when any carried weapon has ammunition. Each frame
 * Update looks up the player by tag until found, then refetches the health and weapon components
 * so weapons picked up later are seen. control_healh and control_arm latch each objective so
 * count_objective rises at most once per objective.
 */
using UnityEngine;

public class Objetive_controller : MonoBehaviour {
	public HealthController healthController;
	public Carabine carbines;
	public CoctelMolotov coctel;
	public Colt45 colt;
	public GrenadeLob grenades;
	public Springfield sprin;
	public Thompson thompsons;
	
	public bool control_healh;
	public bool control_arm;
	public bool control_fin;
	
	public int count_objective;
	
	public Panel_Objectivos objetivos = new Panel_Objectivos();
	public Final_Nivel fin = new Final_Nivel();
	
	bool waitForPlayer = true;
	GameObject player;
	
	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(player == null)
		{
			player = GameObject.FindWithTag("Player");
		}
		else
		{
			healthController = player.GetComponent<HealthController>();
			carbines = player.GetComponentInChildren<Carabine>();
			coctel = player.GetComponentInChildren<CoctelMolotov>();
			colt = player.GetComponentInChildren<Colt45>();
			grenades = player.GetComponentInChildren<GrenadeLob>();
			sprin = player.GetComponentInChildren<Springfield>();
			thompsons = player.GetComponentInChildren<Thompson>();
			
			// Objetivo de encontrar health kit
			
			if(healthController.health == 100 && !control_healh)
			{
				objetivos.ObjetivoCumplido(0);
				count_objective++;
				control_healh = true;
			}
			
			// The weapon checks share control_arm, so the first one that passes completes
			// objective 1 and the rest are skipped; a weapon the player lacks comes back null and
			// is passed over.
			if((thompsons != null) && (thompsons.clips > 0) && !control_arm)
			{
				objetivos.ObjetivoCumplido(1);
				control_arm = true;
				count_objective++;
			}
			if((carbines != null) && (carbines.clips > 0) && !control_arm)
			{
				objetivos.ObjetivoCumplido(1);
				control_arm = true;
				count_objective++;
			}
			if((coctel != null) && (coctel._totalMolotov > 0) && !control_arm)
			{
				objetivos.ObjetivoCumplido(1);
				control_arm = true;
				count_objective++;
			}
			if((colt != null) && (colt.clips > 0) && !control_arm)
			{
				objetivos.ObjetivoCumplido(1);
				control_arm = true;
				count_objective++;
			}
			
			if((grenades != null) && (grenades._totalGrenade > 0) && !control_arm)
			{
				objetivos.ObjetivoCumplido(1);
				control_arm = true;
				count_objective++;
			}
			
			if((sprin != null) && (sprin.totalBullets > 0) && !control_arm)
			{
				objetivos.ObjetivoCumplido(1);
				control_arm = true;
				count_objective++;
			}
			
		}
	}
	
  
}
