/*
 * Keeps fixed-size tables of notification callbacks for allies (15 slots) and enemies (30 slots)
 * and gives each registrant its slot index as its id. Unregister empties a slot without handing it
 * out again, and NextPointAllys sends "NextPoint" to every filled ally slot; Start sends the first
 * one, after every ally has registered in its Awake.
 */
using UnityEngine;

public class LevelController5: MonoBehaviour {
	public delegate void OnNewAction(string action);
	
	private OnNewAction[] allys = new OnNewAction[15];
	private int ally_id = -1;
	
	private OnNewAction[] enemys = new OnNewAction[30];
	private int enemy_id = -1;
	// Use this for initialization
	void Start () {
		NextPointAllys();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void NextPointAllys(){
		foreach (OnNewAction callback in allys){
			if (callback != null){
				callback("NextPoint");
			}
		}
	}
	
	//Register for receive notifactions
	public int Register(OnNewAction callback, string type){
		int id = -1;
		
		if (type == "ally"){
			ally_id++;
			allys[ally_id] = callback;
			id = ally_id;
		} else if (type == "enemy"){
			enemy_id ++;
			enemys[enemy_id] = callback;
			id = enemy_id;
		}
		return id;
	}
	
	//Stop receiving notifications
	public void Unregister(int pid, string type){
		if (type == "ally"){
			allys[pid] = null;
		} else if (type == "enemy") {
			enemys[pid] = null;
		}
	}
}
