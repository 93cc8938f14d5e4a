/*
 * Shows the saved games read from Save/Save.xml as a list of up to ten rows that scrolls, lets the
 * player pick one with the mouse or the arrow keys, and resumes it through the object tagged
 * GameControl. Start reads the file into datos. Update tracks hover, the scroll arrows, clicks and
 * arrow keys. OnGUI draws the screen and turns Return, Escape and button clicks into actions. Row
 * focus is kept relative to the visible window, while the selection is an absolute index into
 * datos, and focusIndexOffset links the two.
 */
using UnityEngine;
using System.Collections.Generic ;
using System.IO;

public class MenuCargar : MonoBehaviour {
	
	public Texture2D pausaBackground; 
	public Texture2D selectedTexture;
	public Texture2D focusTextured;
	public Texture2D arrowUp;
	public Texture2D arrowUpDown;
	public Texture2D arrowDown;
	public Texture2D arrowDownDown;
	
	private Texture2D up;
	private Texture2D down;
	
	private Rect upRect;
	private Rect downRect;
	private Rect backRect;
	
	public int upX = 680;
	public int upY = 165;
	
	public int downX = 680;
	public int downY = 448;
	
	public Scene backScreen;
	public Btn back;
	public BtnDisable load;
	
	/// <summary>
	/// 0 when the load button has focus and 1 when back has it; the code only sets it to 0 while
	/// load is enabled.
	/// </summary>
	private int focusIndex;
	/// <summary>
	/// Focused row within the visible window, from 0 to 9, or -1 while there are no saves.
	/// </summary>
	private int focusIndexData;
	/// <summary>
	/// Index in datos of the first visible row, so the window shows rows focusIndexOffset to
	/// focusIndexOffset + 9; it is -1 only while the list is empty.
	/// </summary>
	private int focusIndexOffset;
	
	/// <summary>
	/// Absolute index in datos of the chosen save, or -1 when none is chosen; ButtonAction reads
	/// datos[selected] with it.
	/// </summary>
	private int selected;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private MainMenu menu;
	
	private List<SaveData> datos;
	
	private Rect itemRect;
	
	public GUIStyle labelStyle1;
	public GUIStyle labelStyleRight;
	
	public void Start() {
		up = arrowUp;
		down = arrowDown;
		
		upRect = new Rect(upX, upY, arrowUp.width, arrowUp.height);
		downRect = new Rect(downX, downY, arrowDown.width, arrowDown.height);
		
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		
		menu = transform.root.GetComponent<MainMenu>();
		
		focusIndex = 1;
		focusIndexData = -1;
		focusIndexOffset = -1;
		
		selected = -1;
		
		// IMGUI measures y from the top while Input.mousePosition measures it from the bottom, so
		// y is flipped against the screen height.
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		datos = new List<SaveData>();
		
		// Load starts disabled with back focused, since nothing is selected yet.
		EnableCargar(false);
		
		// Template for row hit tests: rows are 20 px tall and start 30 px apart from y 175, so row
		// 3 sits at y 265.
		itemRect = new Rect(105, 175, 570, 20);
		
		// Seeds mousePos; lastMousePos was just set to the same point, so this returns false.
		MouseMove();
		
		// Runs after datos is created and puts focus on the first row when any save exists.
		ReadData();
	}
	
	private void Update() {
		
		// Hover only moves focus when the pointer actually moved, so keyboard focus survives a
		// resting mouse.
		if(MouseMove()) {
			if(back.MouseOver(mousePos)) {
				if(focusIndex != 1) {
					load.Focus = false;
					focusIndex = 1;
					back.Focus = true;
				}
			}
			
			if(load.MouseOver(mousePos)) {
				if(focusIndex != 0 && ! load.Disable) {
					back.Focus = false;
					focusIndex = 0;
					load.Focus = true;
				}
			}
			
			Rect itemMouse = itemRect;
			
			for(int i = 0; i < datos.Count; i++) {
				itemMouse.y = 175 + i * 30;
				
				if(itemMouse.Contains(mousePos)) {
					focusIndexData = i;
					// Setting i to datos.Count ends the loop once a row matches.
					i = datos.Count;
				}
				
				// Stops after row 9, since only ten rows are on screen.
				if(i == 9) {
					i = datos.Count;
				}
			}
		}
		
		// The up arrow only reacts while rows are hidden above: it shows its pressed texture while
		// hovered and scrolls one row on mouse release.
		if(focusIndexOffset > 0) {
			if(upRect.Contains(mousePos)) {
				up = arrowUpDown;
				if(Input.GetMouseButtonUp(0)) {
					focusIndexOffset--;
					ClickSound();
				}
			} else {
				up = arrowUp;
			}
		}
		
		// Rows are hidden below when offset + 10 < Count. With 12 saves, offset 0 gives 9 < 11, so
		// down works; offset 2 gives 11 < 11, so it stops with rows 2 to 11 shown.
		if(focusIndexOffset + 9 < datos.Count - 1) {
			if(downRect.Contains(mousePos)) {
				down = arrowDownDown;
				if(Input.GetMouseButtonUp(0)) {
					focusIndexOffset++;
					ClickSound();
				}
			} else {
				down = arrowDown;
			}
		}
		
		if(Input.GetMouseButtonUp(0)) {
			Rect itemMouse = itemRect;
			
			for(int i = 0; i < datos.Count; i++) {
				itemMouse.y = 175 + i * 30;
				
				if(itemMouse.Contains(mousePos)) {
					// When the clicked row's absolute index equals the selection, the click clears
					// it and disables load; otherwise the clicked row becomes selected and load is
					// enabled with focus.
					if(selected == i + focusIndexOffset) {
						selected = -1;
						EnableCargar(false);
					} else {
						selected = i + focusIndexOffset;
						EnableCargar(true);
					}
					i = datos.Count;
				}
				
				if(i == 9) {
					i = datos.Count;
				}
			}
		}
		
		// Arrow keys move the focused row within the window and scroll by one when it is already
		// at the top or bottom edge.
		if(focusIndexData != -1) {
			if(Input.GetKeyDown(KeyCode.UpArrow)) {
				if(focusIndexData > 0) {
					focusIndexData--;
				} else if(focusIndexOffset > 0) {
					focusIndexOffset--;
				}
			}
			
			if(Input.GetKeyDown(KeyCode.DownArrow)) {
				int n = datos.Count;
				// With fewer than ten saves, focus stops at the last one; with more, it stops at
				// row 9 and the list scrolls instead.
				if(n > 10) {
					n = 10;
				}
				if(focusIndexData < n - 1) {
					focusIndexData++;
				} else if(focusIndexOffset + 9 < datos.Count - 1) {
					focusIndexOffset++;
				}
			}
		}
		
		// Right moves focus from load to back; Left goes back to load only while load is enabled.
		if(Input.GetKeyDown(KeyCode.RightArrow) && focusIndex == 0) {
			load.Focus = false;
			focusIndex++;
			back.Focus = true;
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow) && focusIndex == 1 && ! load.Disable) {
			back.Focus = false;
			focusIndex--;
			load.Focus = true;
		}
	}
	
	/// <summary>
	/// Refreshes mousePos in GUI coordinates and reports whether it differs from the previous call.
	/// </summary>
	private bool MouseMove() {
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		if(mousePos == lastMousePos) {
			return false;
		}
		
		lastMousePos = mousePos;
		
		return true;
	}
	
	/// <summary>
	/// Each record is five lines in the fixed order below, inside &lt;Data&gt; and &lt;/Data&gt;; a
	/// record is added to datos when its Scene line is read.
	/// </summary>
	private void ReadData() {
		datos.Clear();
		
		int state = 1;
		
		string line = string.Empty;
		string name = string.Empty;
		
		string scene = string.Empty;
		
		string date = string.Empty;
		
		string level = string.Empty;
		
		string tempPlayer = string.Empty;
		int player = 1;
		
		// The path is relative to the process working directory. With no file there is nothing to
		// list, and a file that ends before </Data> keeps the records read up to its end; the
		// reader is closed however reading ends.
		if(!File.Exists("Save/Save.xml")) {
			return;
		}
		using StreamReader reader = new StreamReader("Save/Save.xml");
		while(line != null && line != "</Data>") {
			line = reader.ReadLine();
			
			if(line != null && line != "<Data>" && line != "</Data>") {
				//state 1 = name
				//state 2 = Level
				//state 3 = Date
				//state 4 = Player
				//state 5 = Scene
				
				switch(state) {
				// Each case cuts the opening and closing tags off by their lengths, for example 6
				// for <Name> and 7 for </Name>, so lines must carry no indentation or extra
				// spaces.
				case 1:
					//<Name>...</Name>
					name = line.Substring(6);
					name = name.Remove(name.Length - 7);
					state++;
					break;
				case 2:
					//<Level>...</Level>
					level = line.Substring(7);
					level = level.Remove(level.Length - 8);
					state++;
					break;
				case 3:
					//<Date>...</Date>
					date = line.Substring(6);
					date = date.Remove(date.Length - 7);
					state++;
					break;
				case 4:
					// Player lines are <Player>...</Player>, with tags of 8 and 9 characters, and
					// the value must parse as an int.
					tempPlayer = line.Substring(8);
					tempPlayer = tempPlayer.Remove(tempPlayer.Length - 9);
					player = int.Parse(tempPlayer);
					state++;
					break;
				case 5:
					//<Scene>...</Scene>
					scene = line.Substring(7);
					scene = scene.Remove(scene.Length - 8);
					
					// Scene closes a record, so the state returns to 1 for the next Name line.
					state = 1;
					
					SaveData tempSaveData = new SaveData();
					
					tempSaveData.Name = name;
					tempSaveData.Level = level;
					tempSaveData.Date = date;
					tempSaveData.Player = player;
					tempSaveData.Scene = scene;
					
					datos.Add(tempSaveData);
					
					break;
				}
			}
		}
		
		if(datos.Count > 0) {
			focusIndexData = 0;
			focusIndexOffset = 0;
		}
	}
	
	private void OnGUI() {
		Event keyPressed = Event.current;
		
		// Return and Escape act once per press: the shared release flags on MainMenu are cleared
		// on use and set again by any key-up.
		if(keyPressed.type == EventType.KeyDown) {
			switch( keyPressed.keyCode ) {
				case KeyCode.Return:
					if(menu.releaseReturn == true) {
						menu.releaseReturn = false;
						
						// focusIndex is 0 only while load is enabled, so Return never triggers a
						// disabled load.
						if(focusIndex == 0) {
							if(load.linkScene != Scene.None) {
								ButtonAction(load.linkScene);	
							} else {
								ButtonAction(load.action);
							}
						} else {
							if(back.linkScene != Scene.None) {
								ButtonAction(back.linkScene);	
							} else {
								ButtonAction(back.action);
							}
						}
					}
					break;
				case KeyCode.Escape:
					if(menu.releaseEscape == true) {
						menu.releaseEscape = false;
						if(backScreen != Scene.None) {
							ButtonAction(backScreen);	
						}
					}
					break;
			}
		} else if(keyPressed.type == EventType.KeyUp) {
			menu.releaseEscape = true;
			menu.releaseReturn = true;
		}
		
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, pausaBackground);
		
		if(focusIndexOffset > 0) {
			GUI.DrawTexture(upRect, up);	
		}
		
		if(focusIndexOffset + 9 < datos.Count - 1) {
			GUI.DrawTexture(downRect, down);
		}
		
		if(GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)) {
			
			if(back.linkScene != Scene.None) {
				ButtonAction(back.linkScene);	
			} else {
				ButtonAction(back.action);
			}
			
			ClickSound();
		}
		
		// IMGUI still reports clicks on a disabled load button, so the Disable flag is checked
		// here.
		if(GUI.Button(load.btnRect, load.btnTexture, load.btnStyle)) {
			
			if(!load.Disable) {
				if(load.linkScene != Scene.None) {
					ButtonAction(load.linkScene);	
				} else {
					ButtonAction(load.action);
				}
				
				ClickSound();
			}
		}
		
		// At most ten rows are drawn, starting at datos[focusIndexOffset].
		int view = datos.Count;
		
		if(view > 10) {
			view = 10;
		}
		
		// The selection highlight is only drawn while a save is selected and inside the visible
		// window.
		if(selected != -1 && selected >= focusIndexOffset && selected < focusIndexOffset + 10) {
			GUI.DrawTexture(new Rect(110, 175 + (selected - focusIndexOffset) * 30, 570, 20), selectedTexture);
		}
		
		// The focus highlight is skipped on the selected row so the selection texture shows there.
		if(focusIndexData != -1 && focusIndexData != selected - focusIndexOffset) {
			GUI.DrawTexture(new Rect(110, 175 + focusIndexData * 30, 570, 20), focusTextured);
		}
		
		
		for (int i = 0; i < view; i++) {
			GUI.Label(new Rect(120, 175 + i * 30, 190, 20), datos[focusIndexOffset + i].Name, labelStyle1);
			GUI.Label(new Rect(320, 175 + i * 30, 190, 20), datos[focusIndexOffset + i].Level, labelStyle1);
			GUI.Label(new Rect(475, 175 + i * 30, 190, 20), datos[focusIndexOffset + i].Date, labelStyleRight);
		}
	}
	
	public void EnableCargar(bool state) {
		if(state) {
			focusIndex = 0;
			load.Disable = false;
			load.Focus = true;
			back.Focus = false;	
		} else {
			focusIndex = 1;
			load.Focus = false;
			load.Disable = true;
			back.Focus = true;
		}
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	/// <summary>
	/// Needs selected to be a valid index, which holds while load is enabled. The player number is
	/// sent before timeScale is set back to 1 and the scene is loaded.
	/// </summary>
	public void ButtonAction(string newAction) {
		if(newAction == "Cargar") {
			GameObject control = GameObject.FindWithTag("GameControl");
			
			control.SendMessage("CanPlayer", datos[selected].Player);
			Time.timeScale = 1;
			
			control.SendMessage("LoadLevel", datos[selected].Scene);
		}
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
