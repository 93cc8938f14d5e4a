/*
 * Lists saved games read from Save/Save.xml in a ten-row window and loads the one the player
 * picks. ReadData fills datos; Update handles hover, clicks, scroll arrows and arrow keys; OnGUI
 * handles Return and Escape and draws. Three indices share the state: focusIndexOffset is the
 * first save shown, focusIndexData the highlighted row within the window, and selected the
 * absolute index of the chosen save or -1. Loading stays disabled until a save is selected, and
 * the load action hands that save's player and scene to the GameControl object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class PauseMenuCargar : MonoBehaviour {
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
	
	public int upX = 685;
	public int upY = 130;
	public int downX = 685;
	public int downY = 436;
	
	private Rect backRect;

	public Scene backScreen;
	
	public Btn back;
	
	public BtnDisable load;
	
	/// <summary>
	/// 0 means the load button has keyboard focus, 1 the back button.
	/// </summary>
	private int focusIndex;
	private int focusIndexData;
	private int focusIndexOffset;
	
	private int selected;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private PauseMainMenu menu;
	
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
		
		menu = transform.root.GetComponent<PauseMainMenu>();
		// Re-arms the main menu's Escape latch on entering this screen.
		menu.releaseMenuEscape = true;
		
		focusIndex = 1;
		// -1 marks an empty list; ReadData sets both to 0 once any save is read.
		focusIndexData = -1;
		focusIndexOffset = -1;
		
		selected = -1;
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		datos = new List<SaveData>();
		
		EnableCargar(false);
		
		itemRect = new Rect(110, 150, 570, 20);
		
		MouseMove();
		ReadData();
	}
	
	// Update is called once per frame
	void Update () {
		if (MouseMove()) {
			if (back.MouseOver(mousePos) && focusIndex != 1) {
				load.Focus = false;
				focusIndex = 1;
				back.Focus = true;
			}
			
			if (load.MouseOver(mousePos) && focusIndex != 0 && !load.Disable) {
				back.Focus = false;
				focusIndex = 0;
				load.Focus = true;
			}
			
			Rect itemDataRect = itemRect;
			
			// Finds the hovered row among the visible rows only; setting i to datos.Count ends the
			// loop, and the i == 9 check stops it after the tenth row.
			for(int i=0; i<datos.Count; i++) {
				itemDataRect.y = 150 + (i * 30);

				if (itemDataRect.Contains(mousePos)) {
					focusIndexData = i;
					i = datos.Count;
				}
				
				if (i == 9) {
					i = datos.Count;
				}
			}
		}
		
		if (focusIndexOffset > 0) {
			if(upRect.Contains(mousePos)) {
				up = arrowUpDown;
				
				if (Input.GetMouseButtonUp(0)) {
					focusIndexOffset--;
					ClickSound();
				}
			} else {
				up = arrowUp;
			}
		}
		
		// True while saves lie below the window: with 12 saves, offset 0 gives 9 < 11 and offset 2
		// gives 11 < 11, so the last window shows saves 2 to 11.
		if (focusIndexOffset + 9 < datos.Count - 1) {
			if(downRect.Contains(mousePos)) {
				down = arrowDownDown;

				if (Input.GetMouseButtonUp(0)) {
					focusIndexOffset++;
					ClickSound();
				}
			} else {
				down = arrowDown;
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {
			Rect itemDataRect = itemRect;
			
			for(int i=0; i<datos.Count; i++) {
				itemDataRect.y = 150 + (i * 30);
				
				if (itemDataRect.Contains(mousePos)) {
					// Clicking the already selected row clears the selection and disables loading;
					// any other row selects its absolute index.
					if (selected == i + focusIndexOffset) {
						selected = -1;
						EnableCargar(false);
					} else {
						selected = i + focusIndexOffset;
						EnableCargar(true);
					}
					
					i = datos.Count;
				}
				
				if (i == 9) {
					i = datos.Count;
				}
			}
		}

		if (focusIndexData != -1) {
			if (Input.GetKeyDown(KeyCode.UpArrow)) {
				if (focusIndexData > 0) {
					focusIndexData--;
				} else if (focusIndexOffset > 0) {
					focusIndexOffset--;
				}
			}
			if (Input.GetKeyDown(KeyCode.DownArrow)) {
				// The window holds at most 10 rows; past its last row the list scrolls instead, up
				// to the same limit the down arrow uses.
				int row = datos.Count;
				if (row > 10) {
					row = 10;
				}
				if (focusIndexData < row - 1) {
					focusIndexData++;
				} else if (focusIndexOffset + 9 < datos.Count - 1) {
					focusIndexOffset++;
				}
			}
		}
		
		if (Input.GetKeyDown(KeyCode.RightArrow) && focusIndex == 0) {
			load.Focus = false;
			focusIndex++;
			back.Focus = true;
		}
		// Focus can reach the load button only while it is enabled.
		if (Input.GetKeyDown(KeyCode.LeftArrow) && focusIndex == 1 && !load.Disable) {
			back.Focus = false;
			focusIndex--;
			load.Focus = true;
		}
	}
	
	private bool MouseMove() {
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (mousePos == lastMousePos) {
			return false;
		}
		
		lastMousePos = mousePos;
		
		return true;
	}
	
	/// <summary>
	/// Each record is five lines in fixed order: name, level, date, player and scene, and a
	/// SaveData is added only after the fifth. Fields are cut by fixed lengths, so lines must carry
	/// no indentation: a 20-character name line keeps characters 6 to 12, dropping 6 in front and 7
	/// at the end.
	/// </summary>
	private void ReadData() {
		datos.Clear();
		
		int step = 1;
		string line = string.Empty;
		
		string lineName = string.Empty;
		string lineDate = string.Empty;
		string lineScene = string.Empty;
		string lineLevel = string.Empty;
		string linePlayer = string.Empty;
		
		int linePlayerInt = 1;
		
		string path = "Save/Save.xml";
		
		// With no file there is nothing to list; the reader is closed however reading ends.
		if (!File.Exists(path)) {
			return;
		}
		using StreamReader streamReader = new StreamReader(path);
		
		// Lines are read until the closing data line or the end of the file; the opening and
		// closing lines are skipped.
		while(line != null && line != "</Data>") {
			line = streamReader.ReadLine();
			
			if (line != null && line != "<Data>" && line != "</Data>") {
				switch(step) {
					case 1:
						lineName = line.Substring(6);
						lineName = lineName.Remove(lineName.Length - 7);
						step++;
						break;
					case 2:
						lineLevel = line.Substring(7);
						lineLevel = lineLevel.Remove(lineLevel.Length - 8);
						step++;
						break;
					case 3:
						lineDate = line.Substring(6);
						lineDate = lineDate.Remove(lineDate.Length - 7);
						step++;
						break;
					case 4:
						linePlayer = line.Substring(8);
						linePlayer = linePlayer.Remove(linePlayer.Length - 9);
						// The player field is cut by 8 and 9 characters and must hold an integer.
						linePlayerInt = int.Parse(linePlayer);
						step++;
						break;
					case 5:
						lineScene = line.Substring(7);
						lineScene = lineScene.Remove(lineScene.Length - 8);
						step = 1;
						
						SaveData dato = new SaveData();
						dato.Name = lineName;
						dato.Level = lineLevel;
						dato.Date = lineDate;
						dato.Player = linePlayerInt;
						dato.Scene = lineScene;
						
						datos.Add(dato);
						break;
				}
			}
		}
		if (datos.Count > 0) {
			focusIndexData = 0;
			focusIndexOffset = 0;
		}
	}
	
	void OnGUI() {
		Event e = Event.current;
		if (e.type == EventType.KeyDown) {
			switch (e.keyCode) {
				case KeyCode.Return:
					if (menu.releaseReturn) {
						menu.releaseReturn = false;
						if (focusIndex == 0) {
							if (load.linkScene != Scene.None) {
								ButtonAction(load.linkScene);
							} else {
								ButtonAction(load.action);
							}
						} else {
							if (back.linkScene != Scene.None) {
								ButtonAction(back.linkScene);
							} else {
								ButtonAction(back.action);
							}
						}
					}
					break;
				case KeyCode.Escape:
					if (menu.releaseEscape) {
						menu.releaseEscape = false;
						if (backScreen != Scene.None) {
							ButtonAction(backScreen);
						}
					}
					break;
			}
		} else if (e.type == EventType.KeyUp) {
			menu.releaseEscape = true;
			menu.releaseReturn = true;
		}
		
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, pausaBackground);
		
		if (focusIndexOffset > 0) {
			GUI.DrawTexture(upRect, up);
		}
		
		if (focusIndexOffset + 9 < datos.Count - 1) {
			GUI.DrawTexture(downRect, down);
		}
		
		if (GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)) {
			if (back.linkScene != Scene.None) {
				ButtonAction(back.linkScene);
			} else {
				ButtonAction(back.action);
			}
			ClickSound();
		}
		
		if (GUI.Button(load.btnRect, load.btnTexture, load.btnStyle)) {
			if (!load.Disable) {
				if (load.linkScene != Scene.None) {
					ButtonAction(load.linkScene);
				} else {
					ButtonAction(load.action);
				}
				ClickSound();
			}
		}
		
		int row = datos.Count;
		if (row > 10) {
			row = 10;
		}
		
		// The selection highlight is drawn only when the selected save lies inside the window; the
		// focus highlight is skipped on that row so the two do not overlap.
		if (selected != -1 && selected >= focusIndexOffset && selected < focusIndexOffset + 10) {
			GUI.DrawTexture(new Rect(110, 150 + ((selected - focusIndexOffset) * 30), 570, 20), selectedTexture);
		}
		
		if (focusIndexData != -1 && focusIndexData != (selected - focusIndexOffset)) {
			GUI.DrawTexture(new Rect(110, 150 + (focusIndexData * 30), 570, 20), focusTextured);
		}
		
		// Window row x shows save focusIndexOffset + x, 30 pixels below the previous row.
		for(int x=0; x<row; x++) {
			GUI.Label(new Rect(120, 150 + (x * 30), 190, 20), datos[focusIndexOffset + x].Name, labelStyle1);
			GUI.Label(new Rect(320, 150 + (x * 30), 190, 20), datos[focusIndexOffset + x].Level, labelStyle1);
			GUI.Label(new Rect(475, 150 + (x * 30), 190, 20), datos[focusIndexOffset + x].Date, labelStyleRight);
		}
	}
	
	/// <summary>
	/// Keeps the load button's enabled state and focus together; EnableCargar(true) is called only
	/// right after selected is set, so the load action always has a save to read.
	/// </summary>
	public void EnableCargar(bool state) {
		if (state) {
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
	
	public void ButtonAction(string newAction) {
		if (newAction == "Cargar") {
			GameObject gameControl = GameObject.FindWithTag("GameControl");
			gameControl.SendMessage("CanPlayer", datos[selected].Player, SendMessageOptions.DontRequireReceiver);
			
			// Time is restored before loading, since the pause set it to 0.
			Time.timeScale = 1;
			gameControl.SendMessage("LoadLevel", datos[selected].Scene, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
