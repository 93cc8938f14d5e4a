/*
 * Shows the pause-menu screen that saves the current game under a typed name. It has a text field
 * of up to 15 characters, a cancel button, and a save button that stays disabled while the name is
 * empty. Start loads the earlier saves from Save/Save.xml into datos. Saving rewrites that file
 * with the new entry first and the loaded ones after it, then switches to guardar's linked scene
 * through PauseMainMenu on the root. Update tracks mouse focus and the name length; OnGUI handles
 * keys, draws the buttons and keeps keyboard focus in the text field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class PausaMenuGuardarNueva : MonoBehaviour {
	// Pausa
	public Texture2D pausaBackground;
	
	// Rect del fondo
	private Rect backRect;
	
	// Botón de volver a la pantalla anterior
	public Scene backScreen;
	
	// Botones de la pantalla
	public Btn cancelar;
	public BtnDisable guardar;
	/// <summary>
	/// 0 means guardar has focus; 1 means cancelar.
	/// </summary>
	private int focusIndex;
	
	// Mouse
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	// Para la pantalla en si
	private PauseMainMenu menu;
	
	/// <summary>
	/// The name being typed. OnGUI clears it when Return is released, after that release has
	/// acted, while nombre holds the text field's latest returned value, which is what WriteData
	/// saves.
	/// </summary>
	private string ident = string.Empty;			
	public GUIStyle textFieldStyle; 			//El estilo del texfield
	private int lastLength;						//Para controlar si la longitud del nombre es 0 por si se borro
	private Color color;						//Color para la selección del texto
	private bool first;							//Para que borre el texto la primera vez
	private bool finishWrite;					//Cuando termino de escribir
	private bool watting;						//Cuando apreto el boton guardar y todavía no termino de escribir
	/// <summary>
	/// Earlier saves, read once in Start and written back after the new entry.
	/// </summary>
	private List<SaveData> datos;
	private string nombre;
	
	public void Start() {
		nombre = string.Empty;
		finishWrite = false;
		watting = false;
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);	
		menu = transform.root.GetComponent<PauseMainMenu>();
		
		// Pongo en focus el primer botón
		ResetFocus();
		
		// Obtengo la posición del mouse
		lastMousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		
		datos = new List<SaveData>();
		
		lastLength = 0;
		color = new Color(0.26f, 0.39f, 0.2f, 0.69f);	
		ident = string.Empty;
		first = true;
		
		// Save starts disabled because the name starts empty; Update enables it when the first
		// character is typed.
		EnableGuardar(false);
		MouseMove();
		
		
		// Runs last, after the screen is set up.
		ReadData();
	}
	
	// Resetea el focus de los botones
	public void ResetFocus() {
		focusIndex = 1;
		cancelar.Focus = true;
		guardar.Focus = false;
	}
	
	// Detecta el movimiento del mouse
	private bool MouseMove() {
		mousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		if (mousePos == lastMousePos)
			return false;
		lastMousePos = mousePos;
		return true;
	}
	
	
	
	// Detecta que el mouse se mueva y setea el foco del botón al que se está encima
	private void Update() {		
		// Switches to the save button's scene once a requested save has been written.
		if(watting && finishWrite) {
			if(guardar.linkScene != Scene.None) {
				menu.ViewScreenMenu(guardar.linkScene);
			}
		}
		if(MouseMove()) {
			if (cancelar.MouseOver(mousePos) && focusIndex != 1) {		
				guardar.Focus = false;
				focusIndex = 1;
				cancelar.Focus = true;
			}
			// A disabled save button never takes focus by hover.
			if (guardar.MouseOver(mousePos) && focusIndex != 0 && !guardar.Disable) {		
				cancelar.Focus = false;
				focusIndex = 0;
				guardar.Focus = true;
			}
		}
		
		// EnableGuardar runs only when the length crosses zero, so typing more characters does not
		// keep moving focus. For example, lengths 0, 1, 2 enable save once, at 1; deleting back to
		// 0 disables it and returns focus to cancelar.
		if(lastLength > 0 && ident.Length == 0) {
			EnableGuardar(false);
		} else if(lastLength == 0 && ident.Length > 0) {
			EnableGuardar(true);
		}
		lastLength = ident.Length;	
	}
	
	private void OnGUI() {
		Event _event = Event.current;
		
		// Evento del teclado
		switch (_event.type) {
		case EventType.KeyUp:
			switch (_event.keyCode) {
			case KeyCode.Return:
				if(menu.releaseReturn) {
					// Uses PauseMainMenu's shared flag the same way the other screens use
					// MainMenu's: cleared here on use, and set again by the mouse-press case
					// below.
					menu.releaseReturn = false;
					if(focusIndex == 0) {
						if (guardar.action != string.Empty) {
							ButtonAction(guardar.action);
						} else if (guardar.linkScene != Scene.None) {
							// Cambio de escena en general
							ButtonAction(guardar.linkScene);
						}
					} else {
						if (cancelar.linkScene != Scene.None) {
							ButtonAction(cancelar.linkScene);
						} else {
							ButtonAction(cancelar.action);
						}
					}
				}
				break;
			case KeyCode.Escape:
				if(menu.releaseEscape) {
					menu.releaseEscape = false;
					if (backScreen != Scene.None) {
						ButtonAction(backScreen);
					}
				}
				break;
			}
			break;
		case EventType.MouseDown:
			menu.releaseEscape = true;
			menu.releaseReturn = true;
			break;
		}
		
		GUI.depth = 100;
		
		// Dibujo el fondo
		GUI.DrawTexture(backRect, pausaBackground);
		
		// Botón
		if(GUI.Button(cancelar.btnRect, cancelar.btnTexture, cancelar.btnStyle)) {
			if (cancelar.linkScene != Scene.None) {
				ButtonAction(cancelar.linkScene);
			} else {
				ButtonAction(cancelar.action);
			}
			ClickSound();
		}
		// Botón
		if(GUI.Button(guardar.btnRect, guardar.btnTexture, guardar.btnStyle) && !guardar.Disable) {
			if (guardar.action != string.Empty) {
				ButtonAction(guardar.action);
			} else if (guardar.linkScene != Scene.None) {
				// Cambio de escena en general
				ButtonAction(guardar.linkScene);
			}
			ClickSound();
		}
		// Textbox
		
		GUI.skin.settings.selectionColor = color;
        GUI.SetNextControlName("TextField");
        // Focusing the named field on every pass keeps keystrokes going into it, even after a
        // button is clicked.
        GUI.FocusControl("TextField");
		// On the first pass the field is not drawn and the name stays empty. After that, the field
		// is drawn at a fixed rect and limited to 15 characters.
		if(first) {
			ident = string.Empty;
			first = false;
		} else {
        	ident =  GUI.TextField(new Rect(216, 302, 368, 30), ident, 15, textFieldStyle);
			nombre = ident;
		}
		
		
		// Clears the name once Return is released, after the key switch above has saved with it;
		// Update then sees the length drop to 0 and disables save.
		if(_event.type == EventType.KeyUp && _event.keyCode == KeyCode.Return) {
			ident = string.Empty;
		} 
		
	}

	/// <summary>
	/// Enabling moves focus to save and disabling moves it back to cancel, so Return follows the
	/// button's state.
	/// </summary>
	public void EnableGuardar(bool state) {
		print(state);
		if(state) {
			focusIndex = 0;
			guardar.Disable = false;
			guardar.Focus = true;
			cancelar.Focus = false;
		} else {
			focusIndex = 1;
			guardar.Focus = false;
			guardar.Disable = true;
			cancelar.Focus = true;
		}
	}
	
	// Acciones particulares de cada bottón
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	
	/// <summary>
	/// Every string action on this screen writes the save file, whichever button carries it.
	/// Navigation then goes to guardar's linkScene, not to the pressed button's.
	/// </summary>
	public void ButtonAction(string newAction) {
		// Acciones en general
		print("Action");
		WriteData();
		if(finishWrite) {
			if (guardar.linkScene != Scene.None) {
				menu.ViewScreenMenu(guardar.linkScene);
			}
		} else {
			watting = true;
		}
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
	
	// Lee el archivo de guardado
	private void ReadData() {
		// Leo el archivo
		datos.Clear();
		
		// Parses the fixed layout WriteData produces: a <Data> line, then groups of five
		// unindented lines (Name, Level, Date, Player, Scene), then </Data>. switchRead counts 1
		// to 5 within a group, and the group is added to datos only on its Scene line. Each value
		// is cut by fixed offsets: "<Name>abc</Name>" minus its first 6 and last 7 characters
		// gives abc.
		int switchRead = 1;
		string linea = string.Empty;
		
		string tempName = string.Empty;
		string tempDate = string.Empty;
		string tempLevel = string.Empty;
		string tempScene = string.Empty;
		string playerLine = string.Empty;
		int tempPlayer = 1;
		
		// The path is relative to the working directory. With no file there are no earlier saves.
		// The loop stops at a </Data> line or at the end of the file, and the reader is closed
		// however reading ends.
		if(!File.Exists("Save/Save.xml")) {
			return;
		}
		using StreamReader archivo = new StreamReader("Save/Save.xml");
		while (linea != null && linea != "</Data>") {
			
			linea = archivo.ReadLine();
			if(linea != null && linea != "<Data>" && linea != "</Data>") {
				
				// CORTA BASURA
				// Va entrando en cada línea y sacando la basura según corresponda
				switch(switchRead) {
				case 1:
					tempName = linea.Substring(6);
					tempName = tempName.Remove(tempName.Length - 7);
					switchRead++;
					break;
				case 2:
					tempLevel = linea.Substring(7);
					tempLevel = tempLevel.Remove(tempLevel.Length - 8);
					switchRead++;
					break;
				case 3:
					tempDate = linea.Substring(6);
					tempDate = tempDate.Remove(tempDate.Length - 7);
					switchRead++;
					break;
				case 4:
					playerLine = linea.Substring(8);
					playerLine = playerLine.Remove(playerLine.Length - 9);
					// int.Parse throws if the Player text is not a whole number.
					tempPlayer = int.Parse(playerLine);
					switchRead++;
					break;
				case 5:
					tempScene = linea.Substring(7);
					tempScene = tempScene.Remove(tempScene.Length - 8);
					switchRead = 1;
					
					// CARGA DATOS
					// Agrego todos los datos a la lista de datos
					SaveData dato = new SaveData();
					dato.Name = tempName;
					dato.Level = tempLevel;
					dato.Date = tempDate;
					dato.Player = tempPlayer;
					dato.Scene = tempScene;
					datos.Add(dato);
					break;
				}
			}
		}
	}
	
	// Sobreescribe el archivo
	private void WriteData() {
		// Creating the writer empties Save/Save.xml before anything is written, so the earlier
		// saves survive only through datos.
		StreamWriter archivo = new StreamWriter("Save/Save.xml");
		
		string level = string.Empty;
		
		// Obtengo el nombre de la escena actual
		string scene = Application.loadedLevelName;
		// Se queda solo con una parte del String {"nivel" _ "nro"}
		string[] split = scene.Split('_');
		// Keeps the text before the first underscore and adds the Loading_ prefix: a scene named
		// Nivel2_3 becomes Loading_Nivel2, which also selects the level title below. A name with
		// no underscore is used whole.
		scene = split[0]; // Guardo el primer split
		scene = "Loading_"+scene; // Le agrego el complemento de Loading_
		
		string date = System.DateTime.Now.ToString();
		
		
		// Guardo el escenario que se jugo, segun el nombre de la escena
		switch(scene) {
		// Scene names other than these five leave the level title empty.
		case "Loading_Nivel1":
			level = "EL DESEMBARCO";
			break;
		case "Loading_Nivel2":
			level = "BAUTISMO DE FUEGO";
			break;
		case "Loading_Nivel3":
			level = "LA PLATA";
			break;
		case "Loading_Nivel4":
			level = "NACE UN EJERCITO";
			break;
		case "Loading_Nivel5":
			level = "PINO DE AGUA II";
			break;
		}
		
		GameObject controlador = GameObject.FindWithTag("GameControl");
		// A one-element array is passed through SendMessage so the GetSelected2 receiver can store
		// the player number in it. Arrays are references, so that write is visible here; if the
		// receiver writes nothing, player stays 0.
		int[] selected = new int[1];
		controlador.SendMessage("GetSelected2",selected,SendMessageOptions.RequireReceiver);
		int player = selected[0];
					
		// Escribe la primera data
		archivo.WriteLine("<Data>");
			archivo.Write("<Name>");
				archivo.Write(nombre);
			archivo.WriteLine("</Name>");
			archivo.Write("<Level>");
				archivo.Write(level);
			archivo.WriteLine("</Level>");
			archivo.Write("<Date>");
				archivo.Write(date);
			archivo.WriteLine("</Date>");
			archivo.Write("<Player>");
				archivo.Write(player);
			archivo.WriteLine("</Player>");
			archivo.Write("<Scene>");
				archivo.Write(scene);
			archivo.WriteLine("</Scene>");
			
			// Escribe las savedData
			if(datos.Count > 0) {
				foreach(SaveData tempData in datos) {
					archivo.Write("<Name>");
						archivo.Write(tempData.Name);
					archivo.WriteLine("</Name>");
					archivo.Write("<Level>");
						archivo.Write(tempData.Level);
					archivo.WriteLine("</Level>");
					archivo.Write("<Date>");
						archivo.Write(tempData.Date);
					archivo.WriteLine("</Date>");
					archivo.Write("<Player>");
						archivo.Write(tempData.Player);
					archivo.WriteLine("</Player>");
					archivo.Write("<Scene>");
						archivo.Write(tempData.Scene);
					archivo.WriteLine("</Scene>");
				}
			}
		archivo.WriteLine("</Data>");
		archivo.Close();
		// Set only after Close, so ButtonAction and Update switch scenes only once the file is
		// fully written.
		finishWrite = true;
	}
}
