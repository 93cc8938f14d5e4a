/*
 * Tracks the player's weapons as indexes into list: pos_p, pos_s and pos_c hold the weapon in each
 * of three slots, and pos_a holds the one on screen. Pickups go through PickUpWeapon and
 * PickUpAmmo. These fill slots and call ChangeWeapon, which swaps the active weapon object and
 * caches its Animation in anims. Fire, ReloadWeapon and Interruption are coroutines that share the
 * is_fired, is_reload and interrupt flags, and each checks them before it starts. Update plays
 * idle, walk or run only while all three flags are clear. HUD and crosshair changes go out through
 * SendMessage with RequireReceiver, so a receiver must be on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WeaponList : MonoBehaviour {

	/// <summary>
	/// ReloadWeapon passes a weapon's id to DiscardWeapon as an index into this array, so each
	/// weapon's id is expected to equal its position here.
	/// </summary>
	public Weapon[] list = new Weapon[1];
	[HideInInspector]
	public bool is_zoom=false;
	[HideInInspector]
	public bool is_reload=false;
	private bool is_fired=false;
	private bool interrupt;
	private FPSInputController inputController;
	
	/// <summary>
	/// Each slot holds an index into list, and -1 means the slot is empty.
	/// </summary>
	public int pos_p=-1,pos_s=-1,pos_c=-1;
	/// <summary>
	/// Index of the weapon currently shown, or -1 when none is.
	/// </summary>
	[HideInInspector]
	public int pos_a=-1;

	private Animation anims;
	private float _fireDelay = 0.5f;

	[HideInInspector]
	public string category="";
	
	private static Dictionary<string, int> ac;
	private static Dictionary<string, int> ad;
	
	private enum State
	{
	 stand = 0,
     walk = 1,
     run = 2,
	}
	
	/// <summary>
	/// Deactivates every weapon object, leaving none shown until ChangeWeapon activates one.
	/// </summary>
	public void Init(){
		foreach(Weapon w in list){
			w.gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Returns false, changing nothing, when tipo is already the active category and pick is false,
	/// while a shot is in progress, or when the target slot is empty. pick forces the switch so
	/// that PickUpWeapon can show a new weapon in the slot that is already active. A running reload
	/// is cancelled before the switch.
	/// </summary>
	public bool ChangeWeapon(string tipo, bool pick)
	{
	bool success=false;
		if(tipo!=category || pick){
				if (!is_fired)
				{
					   if (is_reload)
					   {
						   StopReload();
						   is_reload=false;
					   }
					   interrupt=false;
					   switch(tipo)
					   {	
					       case "Principal":
	                       if (this.pos_p!=-1)
						   {
						     if (pos_a!=-1) list[pos_a].gameObject.SetActiveRecursively(false);
						     pos_a=this.pos_p;
							 category=tipo;
						     list[pos_a].gameObject.SetActiveRecursively(true);
						     // Clears any reload sound left assigned to this weapon's AudioSource.
						     list[pos_a].audio.clip=null;
						     anims=list[pos_a].GetComponentInChildren<Animation>();
						     success=true;
						   }
						   break;
					       case "Secondary":
	                       if (this.pos_s!=-1)
						   {
						     if (pos_a!=-1) list[pos_a].gameObject.SetActiveRecursively(false);
						     pos_a=this.pos_s;
							 category=tipo;
						     list[pos_a].gameObject.SetActiveRecursively(true);
						     list[pos_a].audio.clip=null;
						     anims=list[pos_a].GetComponentInChildren<Animation>();
						     success=true;
						   }
						   break;
					       case "Complementary":
	                       if (this.pos_c!=-1)
						   {
						     if (pos_a!=-1) list[pos_a].gameObject.SetActiveRecursively(false);
						     pos_a=this.pos_c;
							 category=tipo;
						     list[pos_a].gameObject.SetActiveRecursively(true);
						     list[pos_a].audio.clip=null;
						     anims=list[pos_a].GetComponentInChildren<Animation>();
						     success=true;
						   }
						   break;
					   }	
				}
		}
	return success;
	}
	
	
	//metodo para descartar un arma
	
	public void DiscardWeapon(int pid){
	    list[pid].equiped=false;	
		if(pid==this.pos_c)this.pos_c=-1;
		else if(pid==this.pos_s)this.pos_s=-1;
		else this.pos_p=-1;
		if (!this.ChangeWeapon("Principal",false)) this.ChangeWeapon("Secondary",false); 
	}
	
	/// <summary>
	/// pid -1 refills every equipped weapon with SetAmmo(1000). Otherwise ammo is given only to an
	/// equipped weapon, and the return value tells whether it was applied.
	/// </summary>
	public bool PickUpAmmo(int pid, int pammo)
	{
	   if(pid==-1)
	   {
		   foreach(Weapon w in list){
				if(w.equiped){
				w.SetAmmo(1000);
				}
		   }
		   this.SendMessage("HudChange", SendMessageOptions.RequireReceiver);
		   return true;   
	   }
	   else
	   {
	    if (list[pid].equiped)
		{
		 list[pid].SetAmmo(pammo);
		 this.SendMessage("HudChange", SendMessageOptions.RequireReceiver);
			return true;
		}
		return false;
	   }
	}
	
	/// <summary>
	/// A weapon already owned only gains ammo. A new complementary weapon always replaces the
	/// complementary slot. Any other new weapon fills the principal slot first, then the secondary
	/// one. With both full it replaces the active one, and the secondary is replaced when the
	/// active category is Secondary or Complementary.
	/// </summary>
	public void PickUpWeapon(int pid, int ammo)
	{
	 if (list[pid].equiped)
	 {
		list[pid].SetAmmo(ammo);
	 }
	 else
	 {
		// Marked equipped before PickUpAmmo, which only adds ammo to equipped weapons.
		list[pid].equiped=true;
		this.PickUpAmmo(pid,ammo);
		if (list[pid].category=="Complementary")
		{
		   if (this.pos_c!=-1) list[this.pos_c].equiped=false;
				this.pos_c=pid;
				this.ChangeWeapon("Complementary",true);
		}
		else
		{
			   if (this.pos_p==-1)
			   {
				this.pos_p=pid;
				this.ChangeWeapon("Principal",true);
			   }
			   else
			   {
			    if (this.pos_s==-1)
			    {
			     this.pos_s=pid;
				 this.ChangeWeapon("Secondary",true);
			    }
			    else
				{
				    
					switch(this.category)
					 {
					  case "Principal":
							if (this.pos_p!=-1) list[this.pos_p].equiped=false;
						    this.pos_p=pid;
						    this.ChangeWeapon("Principal",true);						  
					  break;
					  case "Secondary":
					  case "Complementary":
							if (this.pos_s!=-1) list[this.pos_s].equiped=false;
						    this.pos_s=pid;
						    this.ChangeWeapon("Secondary",true);
					  break;
					 }
				}
			   }
		}
	 }
	 this.SendMessage("HudChange", SendMessageOptions.RequireReceiver);
	}

	
    /// <summary>
    /// Update reads the player's movement state from this controller every frame.
    /// </summary>
    void Awake()
	{
		GameObject player = GameObject.FindWithTag("Player");
		inputController = player.GetComponent<FPSInputController>();
	}
	
	void Start(){
		// Seeds Unity's global random generator with a fixed value, so the sequence of shot sounds
		// Fire picks is the same on each run.
		UnityEngine.Random.seed=15;	
	}
	
	void Update () {
	 // Skipped until ChangeWeapon has set anims, while paused, and while a shot, reload or
	 // interruption is running.
	 if (anims != null && Time.timeScale != 0 && !is_fired && !is_reload && !interrupt)
	 {
		if (inputController.myState==FPSInputController.State.stand)
		{
				if (!anims.IsPlaying("idle")) anims.CrossFade("idle",0.3f,PlayMode.StopAll);
		}
	    else
		{
			if (inputController.myState==FPSInputController.State.walk)
			{
				if (!anims.IsPlaying("walk")) anims.CrossFade("walk",0.3f,PlayMode.StopAll);
			}
			else
			{
				if (!anims.IsPlaying("run")) anims.CrossFade("run",0.3f,PlayMode.StopAll);
			}
		}
     }
	}
	
	//interrumpir la recarga del arma
	
	public IEnumerator Interruption(bool complete)
	{
    if (!interrupt)
    {
	interrupt=true;	
	is_reload=false;
    StopReload();
	  if (!complete) 
	  {
	   //interrumpida
	     anims["reload3"].speed=2.0f;
		 if (!anims.IsPlaying("reload3"))
		 {
		  //animacion que muestra la interrrupcion de la recarga
	   	  anims.CrossFade("reload3",0.1f,PlayMode.StopAll);
		  list[pos_a].audio.clip=list[pos_a].reload3;
	      list[pos_a].audio.Play();
		 }
	     yield return new WaitForSeconds(anims["reload3"].length/2);
	     anims["reload3"].speed=1.0f;
	  }
      else 
	  {
	   //terminada
	    if (!anims.IsPlaying("idle"))anims.CrossFade("idle",0.1f,PlayMode.StopAll);
		if (list[pos_a].audio.isPlaying)list[pos_a].audio.Stop();
	  }
	  interrupt=false;
	  
	  //Mostrar la mira
	  if (!is_zoom)this.SendMessage("ShowCrosshair",true,SendMessageOptions.RequireReceiver);
	}
	}
	
	
	public IEnumerator Fire()
	{
	 // A new shot starts only with a weapon shown, no shot running and no interruption in
	 // progress.
	 if (!is_fired && (pos_a != -1) && (!interrupt))
	 {
		 // A shot during a reload cancels the reload instead of firing, except for weapons 4 and
		 // 5.
		 if (is_reload && list[pos_a].id!=4 && list[pos_a].id!=5)
		 //interrup reload
		 {
		   if (!list[pos_a].ammoClip) StartCoroutine(Interruption(false));
		   else StartCoroutine(Interruption(true));
		 }
		 else
		 {
		   //fire
		   is_fired=true;	
		   if (list[pos_a].GetBulletsLeft()>0) 
		   {	
				anims.CrossFade("shoot",0.1f,PlayMode.StopAll);
				float delay = 0.0f;
				// Weapon 4 plays its first sound, waits 1.2 s, then fires and plays its second
				// sound.
				if (list[pos_a].id == 4)
				{
				   audio.PlayOneShot(list[pos_a].shoot[0]);
				   delay = 1.2f;
				   yield return new WaitForSeconds(delay); 
				   list[pos_a].Fire();
				   audio.PlayOneShot(list[pos_a].shoot[1]);
				}
				else
				{
				 // Weapon 5 turns SetFire on after 0.5 s and off 1.5 s later (2.0 - 0.5), so the
				 // whole sequence takes 2.0 s before Fire runs.
				 if (list[pos_a].id == 5)
				 {
				   audio.PlayOneShot(list[pos_a].shoot[0]);
				   yield return new WaitForSeconds(_fireDelay);
				   (list[pos_a] as CoctelMolotov).SetFire(true);
				   delay = 2.0f;
				   yield return new WaitForSeconds(delay-_fireDelay); 
				   (list[pos_a] as CoctelMolotov).SetFire(false);
				   list[pos_a].Fire();
				   audio.PlayOneShot(list[pos_a].shoot[1]);
				 }
				else
				{
				   list[pos_a].Fire();
				   audio.PlayOneShot(list[pos_a].shoot[UnityEngine.Random.Range(0,list[pos_a].shoot.Length)]);
				}
				}
			   // is_fired stays true until the shoot animation ends, which blocks switching,
			   // reloading and further shots.
			   yield return new WaitForSeconds(anims["shoot"].length);
			   this.SendMessage("HudChange", SendMessageOptions.RequireReceiver);
		   
		   }else {
			 // With no bullets left, a dry sound plays and firing is locked for 0.5 s.
			 audio.PlayOneShot(list[pos_a].dryShoot);
		     yield return new WaitForSeconds(0.5f);	
		   }
		   is_fired=false;
		   // Weapons 4 and 5 start a reload on their own after every shot.
		   if (list[pos_a].id==4 || list[pos_a].id==5) StartReload();
		 }
	 }
	}
	
	/// <summary>
	/// The coroutine is started by name so that StopReload can stop it with StopCoroutine(string),
	/// which only stops coroutines started that way.
	/// </summary>
	public void StartReload()
	{
		  StartCoroutine("ReloadWeapon");
	}
	
	public void StopReload()
	{
		  StopCoroutine("ReloadWeapon");
	}
	
	
	//recargas
	
	public IEnumerator  ReloadWeapon()
	{
  	  if (!is_reload && pos_a!=-1 && !is_fired && !interrupt)
	  {
	   is_reload=true;
	   
		int cant=list[pos_a].NeedReload();
		 
		 if (cant>0)
		 {
		  //hide crosshair
		  if (is_zoom)this.SendMessage("Zoom",false,SendMessageOptions.RequireReceiver);
		  this.SendMessage("ShowCrosshair",false,SendMessageOptions.RequireReceiver);
		  
		  if (list[pos_a].ammoClip)
		  {
		   anims.CrossFade("reload",0.1f,PlayMode.StopAll);
		   list[pos_a].audio.clip=list[pos_a].reload;
		   list[pos_a].audio.Play();
		   yield return new WaitForSeconds(anims["reload"].length);
		  
		  //validar a cuantas balas tengo	
		   list[pos_a].Reload();
		  }
		  else
		  {
		   anims.CrossFade("reload1",0.1f,PlayMode.StopAll);
		   list[pos_a].audio.clip=list[pos_a].reload1;
		   list[pos_a].audio.Play();
		   yield return new WaitForSeconds(anims["reload1"].length);
		   while(cant!=0)
		     {
			    anims.CrossFade("reload2",0.1f,PlayMode.StopAll);
		        list[pos_a].audio.clip=list[pos_a].reload2;
		        list[pos_a].audio.Play();
		        yield return new WaitForSeconds(anims["reload2"].length);
				anims.Stop("reload2");
		        list[pos_a].Reload();
				cant=cant-1;
		     }
		   anims.CrossFade("reload3",0.1f,PlayMode.StopAll);
		   list[pos_a].audio.clip=list[pos_a].reload3;
		   list[pos_a].audio.Play();
		   yield return new WaitForSeconds(anims["reload3"].length);
		  }
		  
		  
		 }
		 else if (cant==-1) {this.DiscardWeapon(list[pos_a].id);}
		 is_reload=false; 
		 
		//Mostrar la mira
		 if (!is_zoom)this.SendMessage("ShowCrosshair",true,SendMessageOptions.RequireReceiver);
	  }    
	}
	
	/// <summary>
	/// -1 signals that no weapon is active.
	/// </summary>
	public float ZoomIn()
	{
		if (pos_a!=-1)
		  {return list[pos_a].GetZoom();}   
		else {return -1f;}	
	}
	
	/// <summary>
	/// Slot 0 carries the weapon id, written over the first value of GetParameters, or -1 when no
	/// weapon is shown.
	/// </summary>
	public   float[] DrawHud()
	{
		float[] param=new float[4];
		if (pos_a==-1) 
		{
		  param[0]=-1;
		}
		else
		{
		 param=list[pos_a].GetParameters();
		 param[0]=list[pos_a].id;	
		}
		return param;
	}
	
}
