/*
 * Main pause screen: a vertical button list for continue, restart, exit and screen links, plus a
 * confirm-exit dialog shown while exit is true. While the dialog is up, the main buttons are drawn
 * as plain textures that ignore clicks, and input goes to aceptar and cancelar, tracked by
 * exitFocusIndex 0 and 1. focusIndex is left untouched during the dialog, so the same main button
 * regains focus when it closes. Return and Escape use the release flags shared on PauseMainMenu,
 * so a held key fires once.
 */
using UnityEngine;

public class PauseMenuPrinc : MonoBehaviour {

	public Texture2D pausaBackground;
	private Rect backRect;
	public Texture2D exitBackground;
	private Rect exitRect;
	public Btn aceptar, cancelar;
	//Botones
	public Scene backScreen;
	public Btn[] buttons;
	//Necesario
	int focusIndex, exitFocusIndex;
	Vector2 lastMousePos;
	Vector2 mousePos;
	PauseMainMenu menu;
	/// <summary>
	/// Kept out of the Inspector; the "Salir" action sets it and "CancelarExit" clears it.
	/// </summary>
	[HideInInspector]
	public bool exit;
	// Use this for initialization
	public void Start () {
		exit = false;
		exitFocusIndex = 0;
		aceptar.Focus = true;
		menu = transform.root.GetComponent<PauseMainMenu>();
		exitRect = new Rect(0, 0, exitBackground.width, exitBackground.height);
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		ResetFocus();
		lastMousePos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		MouseMove();
	}
	
	// Update is called once per frame
	void Update () {
		// Hover tests run only when the cursor moves, and they target either the main list or the
		// dialog buttons depending on exit.
		if (MouseMove()){
			if (!exit){
				for (int i = 0; i < buttons.Length; i++){
					if(buttons[i].MouseOver(mousePos)){
						if (focusIndex != i){
							buttons[focusIndex].Focus = false;
							focusIndex = i;
							buttons[focusIndex].Focus = true;
						}
					}
				}
			} else {
				if (aceptar.MouseOver(mousePos) && exitFocusIndex != 0){
						cancelar.Focus = false;
						exitFocusIndex = 0;
						aceptar.Focus = true;
				}
				if (cancelar.MouseOver(mousePos) && exitFocusIndex != 1){
						aceptar.Focus = false;
						exitFocusIndex = 1;
						cancelar.Focus = true;
				}
			}
		}
		if(!exit){
			if (Input.GetKeyDown(KeyCode.UpArrow) && focusIndex > 0){
				buttons[focusIndex].Focus = false;
				focusIndex --;
				buttons[focusIndex].Focus = true;
			}
			if (Input.GetKeyDown(KeyCode.DownArrow) && focusIndex < buttons.Length-1){
				buttons[focusIndex].Focus = false;
				focusIndex ++;
				buttons[focusIndex].Focus = true;
			}
		} else {
			// In the dialog, Up or Left focuses aceptar, and Down or Right focuses cancelar.
			if (Input.GetKeyDown(KeyCode.UpArrow)){
				if (exitFocusIndex == 1){
					cancelar.Focus = false;
					exitFocusIndex = 0;
					aceptar.Focus = true;
				}
			}
			if (Input.GetKeyDown(KeyCode.DownArrow)){
				if (exitFocusIndex == 0){
					cancelar.Focus = true;
					exitFocusIndex = 1;
					aceptar.Focus = false;
				}
			}
			if (Input.GetKeyDown(KeyCode.LeftArrow)){
				if (exitFocusIndex == 1){
					cancelar.Focus = false;
					exitFocusIndex = 0;
					aceptar.Focus = true;
				}
			}
			if (Input.GetKeyDown(KeyCode.RightArrow)){
				if (exitFocusIndex == 0){
					cancelar.Focus = true;
					exitFocusIndex = 1;
					aceptar.Focus = false;
				}
			}
		}
	}
	/// <summary>
	/// true removes focus from the current main button while the dialog opens; false gives it back
	/// on cancel.
	/// </summary>
	void CancelFocus(bool state){
		if (state){
			buttons[focusIndex].Focus = false;
		} else {
			buttons[focusIndex].Focus = true;
		}
	}
	void OnGUI(){
		GUI.depth = 100;
		GUI.DrawTexture(backRect,pausaBackground);
		if (!exit){
			for (int i = 0; i < buttons.Length; i++){
				if(GUI.Button(buttons[i].btnRect, buttons[i].btnTexture, buttons[i].btnStyle)){
					if (buttons[i].linkScene != Scene.None){
						ButtonAction(buttons[i].linkScene);
					} else {
						ButtonAction(buttons[i].action);
					}
					ClickSound();
				}
			}
		} else {
			for (int i = 0; i < buttons.Length; i++){
				GUI.DrawTexture(buttons[i].btnRect,buttons[i].btnTexture);
			}
		}
		Event e = Event.current;
		if (e.type == EventType.keyDown){
			switch (e.keyCode){
			case KeyCode.Return:
				if (menu.releaseReturn){
					menu.releaseReturn = false;
					// In the dialog, Return runs the focused dialog button's action string;
					// linkScene is not consulted there.
					if (!exit){
						if (buttons[focusIndex].linkScene != Scene.None){
							ButtonAction(buttons[focusIndex].linkScene);
						} else {
							ButtonAction(buttons[focusIndex].action);
						}
					} else{
						if (exitFocusIndex == 0){
							ButtonAction(aceptar.action);
						} else {
							ButtonAction(cancelar.action);
						}
					}
				}
				break;
			case KeyCode.Escape:
				if (menu.releaseEscape){
					menu.releaseEscape = false;
					// backScreen acts only as a switch here: when it is set, Escape closes the
					// pause menu. Inside the dialog, Escape acts as cancel.
					if (!exit){
						if (backScreen != Scene.None){
							CloseMenu();
						}
					} else {
						ButtonAction(cancelar.action);
					}
				}
				break;
			}
		} else if (e.type == EventType.KeyUp){
			menu.releaseEscape = true;
			menu.releaseReturn = true;
		}
		// The dialog is drawn after the main screen, so its background and buttons sit on top.
		if (exit){
			GUI.depth = 50;
			GUI.DrawTexture(exitRect,exitBackground);
			if(GUI.Button(aceptar.btnRect, aceptar.btnTexture, aceptar.btnStyle)){
				ButtonAction(aceptar.action);
				ClickSound();
			}
			if(GUI.Button(cancelar.btnRect, cancelar.btnTexture, cancelar.btnStyle)){
				ButtonAction(cancelar.action);
				ClickSound();
			}
		}
	}
	public void ResetFocus(){
		focusIndex = 0;
		foreach (Btn button in buttons){
			button.Focus = false;
		}
		buttons[focusIndex].Focus = true;
	}
	bool MouseMove(){
		mousePos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (mousePos == lastMousePos){
			return false;
		} else {
			lastMousePos = mousePos;
			return true;
		}
	}
	public void ButtonAction(Scene newScene){
		menu.ViewScreenMenu(newScene);
	}
	public void ButtonAction(string newAction){
		switch (newAction){
		case "Continuar":
			menu.CloseMenu();
			break;
		case "Reiniciar":
			// Restart reloads the base level: the loaded level name is cut at the first
			// underscore, so "Level2_b" becomes "Level2". Time.timeScale is set back to 1 before
			// LoadLevel is sent to the GameControl object, and RequireReceiver makes Unity log an
			// error if nothing handles the message.
			string levelName = Application.loadedLevelName;
			string[] split = levelName.Split('_');
			levelName = split[0];
			GameObject gameControl = GameObject.FindWithTag("GameControl");
			Time.timeScale = 1;
			gameControl.SendMessage("LoadLevel",levelName,SendMessageOptions.RequireReceiver);
			break;
		case "Salir":
			exit = true;
			CancelFocus(true);
			exitFocusIndex = 0;
			aceptar.Focus = true;
			cancelar.Focus = false;
			break;
		case "CancelarExit":
			exit = false;
			CancelFocus(false);
			break;
		case "AceptarExit":
			// Confirming exit destroys the Player-tagged object, resumes time (it carries over a
			// scene load) and then loads the MainMenu scene.
			GameObject player = GameObject.FindWithTag("Player");
			Destroy(player);
			Time.timeScale = 1;
			Application.LoadLevel("MainMenu");
			break;
		default:
			break;
		}
	}
	public void ClickSound(){
		transform.root.audio.Play();
	}
	public void CloseMenu(){
		menu.CloseMenu();
	}
}
