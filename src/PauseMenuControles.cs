/*
 * Shows one of four control-scheme pictures beside a column of buttons. Focus moves by mouse hover
 * or the Up and Down arrows, Return or a click triggers a button, and Escape returns to
 * backScreen. A button with a linked screen switches screens through PauseMainMenu; otherwise its
 * action string picks the picture.
 */
using UnityEngine;

public class PauseMenuControles : MonoBehaviour {
	public Texture2D pausaBackground;
	
	public Texture2D movimiento;
	public Texture2D mirar;
	public Texture2D atacar;
	public Texture2D otros;
	
	private Texture2D selectedControl;
	
	private Rect controlRect;
	
	private Rect backRect;
	
	private int focusIndex;
	
	public Scene backScreen;
	
	public Btn[] buttons;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private PauseMainMenu menu;
	
	/// <summary>
	/// Each opening resets the picture to movimiento and the focus to the first button.
	/// </summary>
	public void Start() {
		selectedControl = movimiento;
		
		menu = transform.root.GetComponent<PauseMainMenu>();
		
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		
		controlRect = new Rect(215, 165, 512, 317);
		
		ResetFocus();
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		MouseMove();
	}
	
	/// <summary>
	/// Clears every button's focus before focusing the first, so buttons needs at least one entry.
	/// </summary>
	public void ResetFocus() {
		focusIndex = 0;
		foreach(Btn button in buttons) {
			button.Focus = false;
		}
		buttons[focusIndex].Focus = true;
	}
	
	private bool MouseMove() {
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if (mousePos == lastMousePos) {
			return false;
		}
		
		lastMousePos = mousePos;
		
		return true;
	}
	
	// Update is called once per frame
	void Update () {
			if (MouseMove()) {
				for(int i=0; i<buttons.Length; i++) {
					// Hovering a button moves focus to it; where buttons overlap, the last one in
					// the array wins.
					if (buttons[i].MouseOver(mousePos) && focusIndex != i) {
						buttons[focusIndex].Focus = false;
						focusIndex = i;
						buttons[focusIndex].Focus = true;
					}
				}
			}
			
			// Arrow keys move focus one step and stop at the first and last buttons.
			if (Input.GetKeyDown(KeyCode.UpArrow) && focusIndex > 0) {
				buttons[focusIndex].Focus = false;
				focusIndex--;
				buttons[focusIndex].Focus = true;
			}
			if (Input.GetKeyDown(KeyCode.DownArrow) && focusIndex < buttons.Length - 1) {
				buttons[focusIndex].Focus = false;
				focusIndex++;
				buttons[focusIndex].Focus = true;
			}
	}
	
	void OnGUI() {
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, pausaBackground);
		
		// The selected picture is drawn in a fixed 512 by 317 area.
		GUI.DrawTexture(controlRect, selectedControl);
		
		for(int i=0; i<buttons.Length; i++) {
			if (GUI.Button(buttons[i].btnRect, buttons[i].btnTexture, buttons[i].btnStyle)) {
				if (buttons[i].linkScene != Scene.None) {
					ButtonAction(buttons[i].linkScene);
				} else {
					ButtonAction(buttons[i].action);
				}
				ClickSound();
			}
		}
		
		Event e = Event.current;
		if (e.type == EventType.KeyDown) {
			switch (e.keyCode) {
				case KeyCode.Return:
					if (menu.releaseReturn) {
						menu.releaseReturn = false;
						// Return acts on the focused button the same way a click does, but plays
						// no click sound.
						if (buttons[focusIndex].linkScene != Scene.None) {
							ButtonAction(buttons[focusIndex].linkScene);
						} else {
							ButtonAction(buttons[focusIndex].action);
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
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	public void ButtonAction(string newAction) {
		// An unknown action string leaves the current picture in place.
		if (newAction == "Movimiento") {
			selectedControl = movimiento;
		} else if (newAction == "Mirar") {
			selectedControl = mirar;
		} else if (newAction == "Atacar") {
			selectedControl = atacar;
		} else if (newAction == "Otros") {
			selectedControl = otros;
		}
	}

	public void ClickSound() {
		transform.root.audio.Play();
	}
}
