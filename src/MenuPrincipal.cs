/*
 * Shows the main menu: a background, a title and a vertical list of buttons, plus a quit
 * confirmation popup with accept and cancel buttons. The exit flag decides which group gets input:
 * Update moves focus either among the main buttons or between the popup's two. OnGUI draws the
 * popup last so it sits on top, and routes clicks, Return and Escape through ButtonAction. The
 * action strings Salir, CancelarExit and AceptarExit open, close and confirm the popup, and scene
 * links go to MainMenu on the root.
 */
using UnityEngine;

public class MenuPrincipal : MonoBehaviour {
	// Popup de salida
	public Texture2D exitBackground;
	private Rect exitRect;
	public Btn aceptar;
	public Btn cancelar;
	/// <summary>
	/// 0 means aceptar has focus in the popup; 1 means cancelar.
	/// </summary>
	private int exitFocusIndex;
	
	// Fondo de la pantalla
	public Texture2D background;
	
	// Título de la pantalla
	public Texture2D screenTitle;
	public int titleX;
	public int titleY;
	private Rect titleRect;
	
	// Rect del fondo
	private Rect backRect;
	
	// Botón de volver a la pantalla anterior
	public Scene backScreen;
	
	// Botones de la pantalla
	public Btn[] buttons;
	private int focusIndex;
	
	// Mouse
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	// Para la pantalla en si
	private MainMenu menu;
	
	// Public para que cuando está ella abierto no se pueda acceder a pausa
	[HideInInspector]
	public bool exit;
		
	/// <summary>
	/// Requires background and exitBackground to be assigned and buttons to be non-empty. The popup
	/// rect starts at 0,0 with its texture's size, so that texture is laid from the top-left
	/// corner.
	/// </summary>
	public void Start() {
		exit = false;
		exitFocusIndex = 0;
		menu = transform.root.GetComponent<MainMenu>();
		if (screenTitle != null) {
			titleRect = new Rect(titleX,titleY,screenTitle.width,screenTitle.height);
		}
		// Creo el rect del fondo partiendo de su ancho y alto
		backRect = new Rect(0, 0, background.width, background.height);
		exitRect = new Rect(0, 0, exitBackground.width, exitBackground.height);
		
		
		// Pongo en focus el primer botón
		ResetFocus();
		
		// Obtengo la posición del mouse
		lastMousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		MouseMove();
	}
	
	// Detecta que el mouse se mueva y setea el foco del botón al que se está encima
	private void Update() {		
		if(MouseMove()) {
			// While the popup is open, hover only moves focus between aceptar and cancelar, and
			// the main list keeps no highlight.
			if(!exit) {
				for (int i = 0; i < buttons.Length; i++) {
					if (buttons[i].MouseOver(mousePos) && focusIndex != i) {		
						buttons[focusIndex].Focus = false;
						focusIndex = i;
						buttons[focusIndex].Focus = true;
					}
				}
			} else {
				if(aceptar.MouseOver(mousePos) && exitFocusIndex != 0) {		
					cancelar.Focus = false;
					exitFocusIndex = 0;
					aceptar.Focus = true;
				}
				if(cancelar.MouseOver(mousePos) && exitFocusIndex != 1) {		
					aceptar.Focus = false;
					exitFocusIndex = 1;
					cancelar.Focus = true;
				}
			}
		}
		
		// Teclado
		if (!exit) {
			if(Input.GetKeyDown(KeyCode.UpArrow)) {
				// Si no está el primer botón del focus
				if(focusIndex > 0) {
					buttons[focusIndex].Focus = false;
					focusIndex--;
					buttons[focusIndex].Focus = true;
				}
			}
			
			if(Input.GetKeyDown(KeyCode.DownArrow)) {
				// Si no está el último botón del focus
				if(focusIndex < (buttons.Length-1)) {
					buttons[focusIndex].Focus = false;
					focusIndex++;
					buttons[focusIndex].Focus = true;	
				}
			}
		} else {
			// In the popup, up or left moves focus to aceptar and down or right moves it to
			// cancelar. Each check also requires the other index, so pressing the same key again
			// does nothing.
			if(Input.GetKeyDown(KeyCode.UpArrow) && exitFocusIndex == 1) {
				cancelar.Focus = false;
				exitFocusIndex = 0;
				aceptar.Focus = true;
			}
			
			if(Input.GetKeyDown(KeyCode.DownArrow) && exitFocusIndex == 0) {
				cancelar.Focus = true;
				exitFocusIndex = 1;
				aceptar.Focus = false;
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow) && exitFocusIndex == 1) {
				cancelar.Focus = false;
				exitFocusIndex = 0;
				aceptar.Focus = true;
			}
			
			if(Input.GetKeyDown(KeyCode.RightArrow) && exitFocusIndex == 0) {
				cancelar.Focus = true;
				exitFocusIndex = 1;
				aceptar.Focus = false;
			}
		}
	}
		
	// Para cuando está el popup exit, cancelar el focus y las acciones de mouse y teclada
	private void CancelFocus(bool state) {
		// true removes the highlight from the focused main button while the popup is open. false
		// gives it back at the same focusIndex, so closing the popup returns to where the list
		// was.
		if(state) {
			buttons[focusIndex].Focus = false;
		} else {
			buttons[focusIndex].Focus = true;
		}
	}
	
	// Resetea el focus de los botones
	public void ResetFocus() {
		focusIndex = 0;
		foreach (Btn btn in buttons) {
			btn.Focus = false;
		}
		buttons[focusIndex].Focus = true;
	}
	
	// Detecta el movimiento del mouse
	private bool MouseMove() {
		mousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		if (mousePos == lastMousePos)
			return false;
		lastMousePos = mousePos;
		
		return true;
	}
	
	private void OnGUI() {
		
		GUI.depth = 100;
		
		// Dibujo el fondo
		GUI.DrawTexture(backRect, background);
		
		
		// Título de la pantalla
		if (screenTitle != null) {
			GUI.DrawTexture(titleRect, screenTitle);
		}
		
		
		for (int i = 0; i < buttons.Length; i++) {
			if (GUI.Button(buttons[i].btnRect, buttons[i].btnTexture, buttons[i].btnStyle)) {
				// Main buttons are still drawn while the popup is open, but their clicks are
				// ignored. Here linkScene takes priority over the action string, and a button with
				// neither passes its empty action, which matches no case and does nothing.
				if(!exit) {
					// Cambio de escena en general
					if (buttons[i].linkScene != Scene.None) {
						ButtonAction(buttons[i].linkScene);
					} else {
						// Accion particular
						ButtonAction(buttons[i].action);
					}
					// Sonido de click
					ClickSound();
				}
			}
		}
		
		Event _event = Event.current;
		
		switch (_event.type) {
		case EventType.KeyUp:
			switch (_event.keyCode) {
			case KeyCode.Return:
				if(menu.releaseReturn) {
					menu.releaseReturn = false;
					// Return fires the focused main button, or the focused popup button while the
					// popup is open. Unlike a click, it plays no sound.
					if(!exit){
						if (buttons[focusIndex].linkScene != Scene.None) {
							// Cambio de escena en general
							ButtonAction(buttons[focusIndex].linkScene);
						} else {
							// Accion particular de cada botón
							ButtonAction(buttons[focusIndex].action);
						}
					} else {
						// Popup Cerrar
						if(exitFocusIndex == 0) {
							ButtonAction(aceptar.action);
						}
						else {
								ButtonAction(cancelar.action);
						}
					}
				}
				break;
			case KeyCode.Escape:
				if(menu.releaseEscape) {
					menu.releaseEscape = false;
					// Escape opens the popup from the menu. While the popup is open, Escape runs
					// cancelar's action, so if that action is CancelarExit, a second Escape closes
					// the popup.
					if(!exit) {
						ButtonAction("Salir");
					} else {
						ButtonAction(cancelar.action);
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
		
		if(exit) {
			// Drawn after everything else in this OnGUI, so the popup paints over the menu.
			GUI.depth = 50;
			GUI.DrawTexture(exitRect, exitBackground);
			if(GUI.Button(aceptar.btnRect, aceptar.btnTexture, aceptar.btnStyle)) {
				ButtonAction(aceptar.action);
				ClickSound();
			}
			if(GUI.Button(cancelar.btnRect, cancelar.btnTexture, cancelar.btnStyle)) {
				ButtonAction(cancelar.action);
				ClickSound();
			}
		}
	}
	
	// Acciones particulares de cada bottón
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	public void ButtonAction(string newAction) {
		// Primero presiona al botón salir
		if (newAction == "Salir") {
			// Opening the popup always moves focus to aceptar and takes it off the main list.
			exit = true;
			CancelFocus(true);
			exitFocusIndex = 0;
			aceptar.Focus = true;
			cancelar.Focus = false;
		} else if (newAction == "CancelarExit") {
			// En el exit del juego, cuando apreta al botón cancelar
			exit = false;
			CancelFocus(false);
		} else if (newAction == "AceptarExit") {
			// En el exit del juego, cuando apreta al botón aceptar
			print("quit");
			// Application.Quit does nothing in the editor, where only the printed line shows.
			Application.Quit();
		}
	}
	
	public void ClickSound() {
		// Uses the parent object's AudioSource, whereas the other screens use the root's.
		transform.parent.audio.Play();
	}
}
