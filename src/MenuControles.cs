/*
 * Controls help screen where the buttons act as tabs that swap the picture drawn in the central
 * panel. Focus moves by hover or the Up and Down keys, and Return acts on the focused button.
 * Buttons with a linkScene switch menu screens through MainMenu, others pass their action name to
 * pick the picture, and Escape returns to backScreen.
 */
using UnityEngine;

public class MenuControles : MonoBehaviour {
	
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
	
	private MainMenu menu;
	
	public void Start() {
		// The Movimiento picture shows until another tab is chosen.
		selectedControl = movimiento;
		
		menu = transform.root.GetComponent<MainMenu>();
		
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		
		controlRect = new Rect(215, 165, 512, 317);
		
		ResetFocus();
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		MouseMove();
	}
	
	/// <summary>
	/// Clears focus on every button and gives it to the first, so buttons must hold at least one
	/// entry.
	/// </summary>
	public void ResetFocus() {
		focusIndex = 0;
		
		foreach( Btn b in buttons) {
			b.Focus = false;
		}
		
		buttons[focusIndex].Focus = true;
	}
	
	private bool MouseMove() {
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		if(mousePos == lastMousePos) {
			return false;
		}
		
		lastMousePos = mousePos;
		
		return true;
	}
	
	private void Update() {
		// Hover moves focus only after the pointer has moved; when buttons overlap, the last match
		// in the array wins.
		if(MouseMove()) {
			for(int i = 0; i < buttons.Length; i++) {
				if(buttons[i].MouseOver(mousePos)) {
					if(focusIndex != i) {
						buttons[focusIndex].Focus = false;
						focusIndex = i;
						buttons[focusIndex].Focus = true;
					}
				}
			}
		}
		
		// Up and Down step through buttons in array order and stop at either end.
		if(Input.GetKeyDown(KeyCode.UpArrow)) {
			if(focusIndex > 0) {
				buttons[focusIndex].Focus = false;
				focusIndex--;
				buttons[focusIndex].Focus = true;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.DownArrow)) {
			if(focusIndex < buttons.Length - 1) {
				buttons[focusIndex].Focus = false;
				focusIndex++;
				buttons[focusIndex].Focus = true;
			}
		}
	}
	
	private void OnGUI() {
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, pausaBackground);
		GUI.DrawTexture(controlRect, selectedControl);
		
		for(int i = 0; i < buttons.Length; i++) {
			if(GUI.Button(buttons[i].btnRect, buttons[i].btnTexture, buttons[i].btnStyle)) {
				if(buttons[i].linkScene != Scene.None) {
					ButtonAction(buttons[i].linkScene);	
				} else {
					ButtonAction(buttons[i].action);
				}
				
				ClickSound();
			}
		}
		
		Event keyPressed = Event.current;
		
		// Return acts once per press through MainMenu.releaseReturn, which any key-up sets again.
		if(keyPressed.type == EventType.KeyDown) {
			switch( keyPressed.keyCode ) {
				case KeyCode.Return:
					if(menu.releaseReturn == true) {
						menu.releaseReturn = false;
						
						if(buttons[focusIndex].linkScene != Scene.None) {
							ButtonAction(buttons[focusIndex].linkScene);	
						} else {
							ButtonAction(buttons[focusIndex].action);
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
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	/// <summary>
	/// Action names not listed leave the current picture in place.
	/// </summary>
	public void ButtonAction(string newAction) {
		if(newAction == "Movimiento") {
			selectedControl = movimiento;
		} else if(newAction == "Mirar") {
			selectedControl = mirar;
		} else if(newAction == "Atacar") {
			selectedControl = atacar;
		} else if(newAction == "Otros") {
			selectedControl = otros;
		}
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
