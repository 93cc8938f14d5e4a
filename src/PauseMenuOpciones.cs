/*
 * Options screen: a vertical list of buttons where mouse hover or Up/Down moves a single focus,
 * and a click or Return activates a button by switching to its linked screen. Escape returns to
 * backScreen when one is set. No action strings are handled, so only scene links have an effect.
 */
using UnityEngine;

public class PauseMenuOpciones : MonoBehaviour {

	public Texture2D pausaBackground;
	private Rect backRect;
	//Botones
	public Scene backScreen;
	public Btn[] buttons;
	//Necesario
	int focusIndex;
	Vector2 lastMousePos;
	Vector2 mousePos;
	PauseMainMenu menu;
	// Use this for initialization
	public void Start () {
		menu = transform.root.GetComponent<PauseMainMenu>();
		menu.releaseMenuEscape = true;
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		// ResetFocus indexes buttons[0], so the array must hold at least one button.
		ResetFocus();
		lastMousePos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		MouseMove();
	}
	
	// Update is called once per frame
	void Update () {
		// Hover changes focus only when the cursor has moved, so a still cursor does not undo
		// arrow-key focus.
		if (MouseMove()){
			for (int i = 0; i < buttons.Length; i++){
				if(buttons[i].MouseOver(mousePos)){
					if (focusIndex != i){
						buttons[focusIndex].Focus = false;
						focusIndex = i;
						buttons[focusIndex].Focus = true;
					}
				}
			}
		}
		// Up and Down step focus one button at a time and stop at the ends instead of wrapping.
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
	}
	void OnGUI(){
		GUI.depth = 100;
		GUI.DrawTexture(backRect,pausaBackground);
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
		// Return and Escape fire once per press: the shared release flags are cleared on key down
		// and restored on any key up.
		Event e = Event.current;
		if (e.type == EventType.keyDown){
			switch (e.keyCode){
			case KeyCode.Return:
				if (menu.releaseReturn){
					menu.releaseReturn = false;
					if (buttons[focusIndex].linkScene != Scene.None){
						ButtonAction(buttons[focusIndex].linkScene);
					} else {
						ButtonAction(buttons[focusIndex].action);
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
	}
	public void ResetFocus(){
		focusIndex = 0;
		foreach (Btn button in buttons){
			button.Focus = false;
		}
		buttons[focusIndex].Focus = true;
	}
	/// <summary>
	/// Flips y because GUI rects measure from the top of the screen and Input.mousePosition from
	/// the bottom; returns true only when the cursor has moved.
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
	public void ButtonAction(Scene newScene){
		menu.ViewScreenMenu(newScene);
	}
	public void ButtonAction(string newAction){
		switch (newAction){
		default:
			break;
		}
	}
	public void ClickSound(){
		transform.root.audio.Play();
	}
}
