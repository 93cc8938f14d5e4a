/*
 * Lists saved games read from Save/Save.xml in a scrollable table of up to ten rows, and lets the
 * player select one and delete it, which rewrites the file. Start reads the file into datos.
 * Update turns mouse and arrow keys into row focus, scrolling and selection, and moves focus among
 * three buttons. OnGUI draws everything and handles Return and Escape. Row state is split in two:
 * focusIndexData is a position within the visible window, while selected is an absolute list index
 * equal to window position plus focusIndexOffset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Plain holder for one save record; ReadData fills Level from the second tag of each record.
/// </summary>
public class SaveData
{

	public SaveData(){}
	public string Date {
		set;
		get;
	}
	public string Level {
		set;
		get;
	}
	public string Name {
		set;
		get;
	}
	public int Player {
		set;
		get;
	}
	public string Scene {
		set;
		get;
	}
}

public class PauseMenuGuardar : MonoBehaviour {
	
	public Texture2D pausaBackground;
	public Texture2D selectedTexture, focusTextured;
	public Texture2D arrowUp, arrowUpDown, arrowDown, arrowDownDown;
	private Texture2D up, down;
	/// <summary>
	/// Positions in GUI coordinates, origin top-left, for the up and down scroll arrows; Start
	/// takes the rect sizes from the arrow textures.
	/// </summary>
	public int upX = 685, upY = 130, downX = 685, downY = 436;
	private Rect upRect, downRect, backRect;
	//Partes xml
	public Scene backScreen;
	public Btn newSave, back;
	public BtnDisable deleteSave;
	/// <summary>
	/// focusIndex picks the button: 0 newSave, 1 deleteSave, 2 back. focusIndexData and
	/// focusIndexOffset stay -1 until ReadData finds records, and selected is -1 while no row is
	/// chosen.
	/// </summary>
	int focusIndex, focusIndexData, focusIndexOffset, selected;
	Vector2 lastMousePos;
	Vector2 mousePos;
	PauseMainMenu menu;
	List<SaveData> datos;
	public GUIStyle labelStyle1, labelStyleRight;
	/// <summary>
	/// Template for one table row: rows are 20 high and spaced 30 apart starting at y 150, so the
	/// row at window position 3 spans y 240 to 260.
	/// </summary>
	Rect itemRect;
	// Use this for initialization
	public void Start () {
		up = arrowUp;
		down = arrowDown;
		upRect = new Rect(upX, upY, arrowUp.width, arrowUp.height);
		downRect = new Rect(downX, downY, arrowDown.width, arrowDown.height);
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		menu = transform.root.GetComponent<PauseMainMenu>();
		menu.releaseMenuEscape = true;
		focusIndex = 0;
		focusIndexData = -1;
		focusIndexOffset = -1;
		selected = -1;
		// Input.mousePosition has its origin at the bottom-left while GUI rects use the top-left,
		// so y is flipped against the screen height; MouseMove uses the same conversion.
		lastMousePos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		datos = new List<SaveData>();
		EnableDelete(false);
		itemRect = new Rect(110,150,570,20);
		// Syncs mousePos so the first Update's hover tests compare against the real cursor
		// position.
		MouseMove();
		//Leer XML guardar
		ReadData();
	}
	/// <summary>
	/// Refreshes mousePos on every call but returns true only when the cursor has moved since the
	/// previous call, so hover takes focus only on real movement and a still cursor does not
	/// override keyboard focus.
	/// </summary>
	bool MouseMove(){
		mousePos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (mousePos == lastMousePos){
			return false;
		} else {
			lastMousePos = mousePos;
			return true;
		}
	}
	
	/// <summary>
	/// Enabling moves focus to the delete button. Disabling returns focus to newSave and marks
	/// delete as disabled, which Update and OnGUI check before letting it take focus or act.
	/// </summary>
	public void EnableDelete(bool state){
		if (state){
			focusIndex = 1;
			deleteSave.Disable = false;
			deleteSave.Focus = true;
			newSave.Focus = false;
			back.Focus = false;
		} else {
			focusIndex = 0;
			deleteSave.Focus = false;
			deleteSave.Disable = true;
			newSave.Focus = true;
			back.Focus = false;
		}
	}
	
	/// <summary>
	/// Parses the file line by line rather than as XML. Lines equal to &lt;Data&gt; are skipped,
	/// each record is five lines in the order Name, Level, Date, Player, Scene, and reading stops
	/// at a line exactly equal to &lt;/Data&gt;. control counts which of the five lines comes next,
	/// and a record is added only after the fifth.
	/// </summary>
	void ReadData(){
		datos.Clear();
		int control = 1;
		string linea = string.Empty;
		string nombre = string.Empty, nivel = string.Empty, fecha = string.Empty, escena = string.Empty;
		int player = 1;
		// With no file there is nothing to list; a file that ends early stops the reading there, and
		// the reader is closed however reading ends.
		if (!File.Exists("Save/Save.xml")){
			return;
		}
		using StreamReader archivo = new StreamReader ("Save/Save.xml");
		while (linea != null && linea != "</Data>"){
			linea = archivo.ReadLine ();
			if (linea != null && linea != "<Data>" && linea != "</Data>"){
				switch (control){
				case 1:
					// The cut lengths match the tag lengths: "<Name>Ana</Name>" loses 6 leading
					// characters to give "Ana</Name>", then 7 trailing ones to give "Ana".
					nombre = linea.Substring(6);
					nombre = nombre.Remove(nombre.Length - 7);
					control++;
					break;
				case 2:
					nivel = linea.Substring(7);
					nivel = nivel.Remove(nivel.Length - 8);
					control++;
					break;
				case 3:
					fecha = linea.Substring(6);
					fecha = fecha.Remove(fecha.Length - 7);
					control++;
					break;
				case 4:
					string playerLine = linea.Substring(8);
					playerLine = playerLine.Remove(playerLine.Length - 9);
					// int.Parse throws a FormatException if the Player tag holds anything but an
					// integer.
					player = int.Parse(playerLine);
					control++;
					break;
				case 5:
					escena = linea.Substring(7);
					escena = escena.Remove(escena.Length - 8);
					control = 1;
					SaveData load = new SaveData();
					load.Name = nombre;
					load.Level = nivel;
					load.Date = fecha;
					load.Player = player;
					load.Scene = escena;
					datos.Add (load);
					break;
				}
			}
		}
		// With records present, focus starts on the first visible row with the list scrolled to
		// the top.
		if (datos.Count > 0){
			focusIndexData = 0;
			focusIndexOffset = 0;
		}
	}
	
	public void ButtonAction(Scene newScene){
		menu.ViewScreenMenu(newScene);
	}
	/// <summary>
	/// Only "Eliminar" is handled. It removes the record at the absolute index selected, clears the
	/// selection, steps the scroll back one row when possible, puts focus on the first visible row
	/// and saves the list.
	/// </summary>
	public void ButtonAction(string newAction){
		switch (newAction){
		case "Eliminar":
			print(selected);
			datos.RemoveAt(selected);
			selected = -1;
			EnableDelete(false);
			if (focusIndexOffset > 0){
				focusIndexOffset--;
			}
			focusIndexData = 0;
			WriteData();
			break;
		}
	}
	
	/// <summary>
	/// Overwrites the file in the exact line layout ReadData expects, one tag per line in Name,
	/// Level, Date, Player, Scene order, so the two methods must change together. An empty list
	/// writes just &lt;Data&gt; and &lt;/Data&gt;.
	/// </summary>
	void WriteData(){
		StreamWriter archivo = new StreamWriter("Save/Save.xml");
		archivo.WriteLine("<Data>");
		if (datos.Count > 0){
			foreach (SaveData saves in datos){
				archivo.Write("<Name>");
				archivo.Write(saves.Name);
				archivo.WriteLine("</Name>");
				
				archivo.Write("<Level>");
				archivo.Write(saves.Level);
				archivo.WriteLine("</Level>");
				
				archivo.Write("<Date>");
				archivo.Write(saves.Date);
				archivo.WriteLine("</Date>");
				
				archivo.Write("<Player>");
				archivo.Write(saves.Player);
				archivo.WriteLine("</Player>");

				archivo.Write("<Scene>");
				archivo.Write(saves.Scene);
				archivo.WriteLine("</Scene>");
			}
		}
		archivo.WriteLine("</Data>");
		archivo.Close();
	}
	public void ClickSound(){
		// Plays the AudioSource on the root object through the legacy audio property.
		transform.root.audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if (MouseMove()){
			// Hover tests run only when the cursor has moved, and the delete button can take focus
			// only while enabled.
			if (back.MouseOver(mousePos) && focusIndex != 2){
				deleteSave.Focus = false;
				newSave.Focus = false;
				focusIndex = 2;
				back.Focus = true;
			}
			if (deleteSave.MouseOver(mousePos) && focusIndex != 1 && !deleteSave.Disable){
				back.Focus = false;
				newSave.Focus = false;
				focusIndex = 1;
				deleteSave.Focus = true;
			}
			if (newSave.MouseOver(mousePos) && focusIndex != 0){
				deleteSave.Focus = false;
				back.Focus = false;
				focusIndex = 0;
				newSave.Focus = true;
			}
			Rect saveRect = itemRect;
			// Finds the visible row under the cursor and focuses it. Setting i to datos.Count ends
			// the loop, and the i == 9 check stops after the tenth row because only ten rows are
			// drawn.
			for (int i = 0; i < datos.Count; i++){
				saveRect.y = 150 + i*30;
				if (saveRect.Contains(mousePos)){
					focusIndexData = i;
					i = datos.Count;
				}
				if (i == 9){
					i = datos.Count;
				}
			} 
		}
		// The up arrow exists only while the list is scrolled down. Hovering swaps in the pressed
		// texture, and a left-button release scrolls up one row.
		if (focusIndexOffset > 0){
			if (upRect.Contains(mousePos)){
				up = arrowUpDown;
				if (Input.GetMouseButtonUp(0)){
					focusIndexOffset--;
					ClickSound();
				}
			} else {
				up = arrowUp;
			}
		}
		// The down arrow shows while rows remain below the window: offset + 9 < Count - 1 means
		// offset + 10 < Count. With 12 saves the offset can reach 2, where 11 < 11 fails and the
		// arrow goes away.
		if (focusIndexOffset+9 < datos.Count - 1){
			if (downRect.Contains(mousePos)){
				down = arrowDownDown;
				if (Input.GetMouseButtonUp(0)){
					focusIndexOffset++;
					ClickSound();
				}
			} else {
				down = arrowDown;
			}
		}
		
		// A click on a row toggles the selection. If the clicked row is already selected, it is
		// deselected. Otherwise selected becomes the absolute index and delete is enabled: the
		// third visible row with offset 2 gives 4.
		if (Input.GetMouseButtonUp(0)){
			Rect saveRect = itemRect;
			for (int i = 0; i < datos.Count; i++){
				saveRect.y = 150 + i*30;
				if (saveRect.Contains(mousePos)){
					if (selected == i + focusIndexOffset){
						selected = -1;
						EnableDelete(false);
					} else {
						selected = i + focusIndexOffset;
						EnableDelete(true);
					}
					i = datos.Count;
				}
				if (i == 9){
					i = datos.Count;
				}
			} 
		}
		// Up and Down move focus inside the visible window of at most ten rows. At the top or
		// bottom edge they scroll the window instead, while more rows exist. They only move focus;
		// selection comes from clicks.
		if (focusIndexData != -1){
			if (Input.GetKeyDown(KeyCode.UpArrow)){
				if (focusIndexData > 0){
					focusIndexData--;
				} else {
					if (focusIndexOffset > 0){
						focusIndexOffset--;
					}
				}
			}
			if (Input.GetKeyDown(KeyCode.DownArrow)){
				int maximo = datos.Count;
				if (maximo > 10){
					maximo = 10;
				}
				if (focusIndexData < maximo - 1){
					focusIndexData++;
				} else {
					if (focusIndexOffset+9 < datos.Count - 1){
						focusIndexOffset++;
					}
				}
			}
		}
		// Right moves focus newSave → delete → back and skips delete while it is disabled; Left
		// mirrors this. Neither one wraps around.
		if (Input.GetKeyDown(KeyCode.RightArrow)){
			if (focusIndex == 0){
				newSave.Focus = false;
				if (!deleteSave.Disable){
					focusIndex++;
					deleteSave.Focus = true;
					back.Focus = false;
				} else {
					focusIndex +=2;
					back.Focus = true;
					deleteSave.Focus = false;
				}
			} else if (focusIndex == 1){
				deleteSave.Focus = false;
				newSave.Focus = false;
				focusIndex++;
				back.Focus = true;
			}
		}
		if (Input.GetKeyDown(KeyCode.LeftArrow)){
			if (focusIndex == 2){
				if (!deleteSave.Disable){
					back.Focus = false;
					newSave.Focus = false;
					focusIndex--;
					deleteSave.Focus = true;
				} else{
					focusIndex -=2;
					back.Focus = false;
					deleteSave.Focus = false;
					newSave.Focus = true;
				}
			} else if (focusIndex == 1){
				back.Focus = false;
				deleteSave.Focus = false;
				focusIndex--;
				newSave.Focus = true;
			}
		}
	}
	void OnGUI(){
		Event e = Event.current;
		// releaseReturn and releaseEscape on PauseMainMenu are cleared on key down and set again
		// on any key up, so holding a key fires its action once.
		if (e.type == EventType.keyDown){
			switch (e.keyCode){
			case KeyCode.Return:
				if (menu.releaseReturn){
					menu.releaseReturn = false;
					// Return activates the focused button: a button with a linkScene switches
					// screen, otherwise its action string goes to ButtonAction.
					if (focusIndex == 0){
						if (newSave.linkScene != Scene.None){
							ButtonAction(newSave.linkScene);
						} else {
							ButtonAction(newSave.action);
						}
					} else if (focusIndex == 1){
						if (deleteSave.linkScene != Scene.None){
							ButtonAction(deleteSave.linkScene);
						} else {
							ButtonAction(deleteSave.action);
						}
					} else {
						if (back.linkScene != Scene.None){
							ButtonAction(back.linkScene);
						} else {
							ButtonAction(back.action);
						}
					}
				}
				break;
			case KeyCode.Escape:
				if (menu.releaseEscape){
					menu.releaseEscape = false;
					if (backScreen != Scene.None){
						ButtonAction(backScreen);
					}
				}
				break;
			}
		} else if (e.type == EventType.KeyUp){
			menu.releaseEscape = true;
			menu.releaseReturn = true;
		}
		GUI.depth = 100;
		GUI.DrawTexture(backRect, pausaBackground);
		// The arrows are drawn under the same conditions Update uses to make them clickable.
		if (focusIndexOffset > 0){
			GUI.DrawTexture(upRect, up);
		}
		if (focusIndexOffset+9 < datos.Count - 1){
			GUI.DrawTexture(downRect, down);
		}
		if(GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)){
			if (back.linkScene != Scene.None){
				ButtonAction(back.linkScene);
			} else {
				ButtonAction(back.action);
			}
			ClickSound();
		}
		// The delete button is always drawn, but clicks on it are ignored while it is disabled.
		if(GUI.Button(deleteSave.btnRect, deleteSave.btnTexture, deleteSave.btnStyle)){
			if (!deleteSave.Disable){
				if (deleteSave.linkScene != Scene.None){
					ButtonAction(deleteSave.linkScene);
				} else {
					ButtonAction(deleteSave.action);
				}
				ClickSound();
			}
		}
		if(GUI.Button(newSave.btnRect, newSave.btnTexture, newSave.btnStyle)){
			if (newSave.linkScene != Scene.None){
				ButtonAction(newSave.linkScene);
			} else {
				ButtonAction(newSave.action);
			}
			ClickSound();
		}
		// Draws at most ten rows, starting at focusIndexOffset. The selection highlight shows only
		// when the selected record lies in the window, and the focus highlight is skipped where it
		// would cover the selected row.
		int itemsInScreen = datos.Count;
		if (itemsInScreen > 10){
			itemsInScreen = 10;
		}
		if (itemsInScreen > 0){
			if (selected >= focusIndexOffset && selected < focusIndexOffset+10){
				GUI.DrawTexture (new Rect(110,150+(selected - focusIndexOffset)*30,570,20),selectedTexture);
			}
			if (focusIndexData != -1 && focusIndexData != selected - focusIndexOffset){
				GUI.DrawTexture (new Rect(110,150+focusIndexData*30,570,20),focusTextured);
			}
			for (int i = 0; i < itemsInScreen; i++){
				GUI.Label(new Rect (120,150 + i*30,190,20),datos[focusIndexOffset+i].Name,labelStyle1);
				GUI.Label(new Rect (320,150 + i*30,190,20),datos[focusIndexOffset+i].Level,labelStyle1);
				GUI.Label(new Rect (475,150 + i*30,190,20),datos[focusIndexOffset+i].Date,labelStyleRight);
			}
		}
	}
}
