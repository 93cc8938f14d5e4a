/*
 * Options screen that draws a background, an optional title and a column of buttons. Focus moves
 * among the buttons by hover or the Up and Down keys, and a click or Return acts on a button.
 * Buttons with a linkScene switch screens through MainMenu, and Escape goes to backScreen.
 */
using UnityEngine;

public class MenuOpciones : MonoBehaviour {
	
	public Texture2D pausaBackground;
	private Rect backRect;
	
	public Texture2D screenTitle;
	public int titleX;
	public int titleY;
	private Rect titleRect;
	
	public Scene backScreen;
	
	public Btn[] buttons;
	
	private int focusIndex;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private MainMenu menu;
	
	public void Start() {
		
		// The title is optional; titleRect is only set, and the title only drawn, when a texture
		// is assigned.
		if(screenTitle != null) {
			titleRect = new Rect(titleX, titleY, screenTitle.width, screenTitle.height);
		}
		
		menu = transform.root.GetComponent<MainMenu>();
		
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		
		// Needs at least one button, since focus starts on buttons[0].
		ResetFocus();
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		MouseMove();
	}
	
	private void Update() {
		// Focus follows the pointer only after it moves, so keys keep control while the mouse
		// rests; with overlapping buttons, focus stays on the last match.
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
		
		if(Input.GetKeyDown(KeyCode.UpArrow)) {
			if(focusIndex > 0) {
				buttons[focusIndex].Focus = false;
				focusIndex--;
				buttons[focusIndex].Focus = true;
			}
		}
		
		// Down stops at the last button and Up at the first.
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
		if(screenTitle != null) {
			GUI.DrawTexture(titleRect, screenTitle);
		}
		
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
		
		// Return acts once per press through MainMenu.releaseReturn, which any key-up sets again
		// together with releaseEscape.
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
	
	public void ResetFocus() {
		focusIndex = 0;
		
		foreach( Btn b in buttons) {
			b.Focus = false;
		}
		
		buttons[focusIndex].Focus = true;
	}
	
	/// <summary>
	/// Returns true when the pointer moved since the last call, with y measured from the top of the
	/// screen as IMGUI expects.
	/// </summary>
	private bool MouseMove() {
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		if(mousePos == lastMousePos) {
			return false;
		}
		
		lastMousePos = mousePos;
		
		return true;
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	public void ButtonAction(string newAction) {
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
