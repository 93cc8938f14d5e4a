/*
 * Enforces keeping weapon slot 5 equipped: once it has been equipped, unequipping it before
 * objective 2 is completed freezes the game and shows the failure image, and completing the
 * objective removes this checker.
 */
using UnityEngine;

public class CheckMolotov : MonoBehaviour {
	public Texture2D failedTexture;
	bool isCheck;
	bool failed;
	Rect backRect = new Rect(0, 0, 800, 600);
	public WeaponList weapons;
	public Panel_Objectivos objetivos;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(isCheck)
		{
			if(!objetivos.cumplido[2])
			{
				if(!weapons.list[5].equiped)
				{
					failed = true;
					Time.timeScale = 0;
				}
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			if(weapons.list[5].equiped)
			{
				isCheck = true;
			}
		}
	}
	
	void OnGUI()
	{
		if(failed)
		{
			GUI.DrawTexture(backRect, failedTexture);
			
			if(Input.GetKeyDown("return"))
			{
				string nivel = Application.loadedLevelName;
				GameObject player = GameObject.FindWithTag("Player");
				// The player is destroyed first so one kept with DontDestroyOnLoad does not carry
				// into the restarted level.
				Destroy(player);
				Application.LoadLevel(nivel);
				Time.timeScale = 1;
			}
		}
	}
}
