/*
 * Sets the master volume with a horizontal scrollbar and offers only a back button. Clicking it or
 * pressing Return follows the button's linked screen or action, and Escape returns to backScreen,
 * both through PauseMainMenu.ViewScreenMenu.
 */
using UnityEngine;

public class PauseMenuAudio : MonoBehaviour {
	public Texture2D pausaBackground;
	
	public int scrollX;
	public int scrollY;
	
	private Rect scrollRect;
	
	private Rect backRect;
	
	public Scene backScreen;
	
	public Btn back;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private PauseMainMenu menu;
	
	public void Start() {
		back.Focus = true;
		
		menu = transform.root.GetComponent<PauseMainMenu>();
		
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		scrollRect = new Rect(scrollX, scrollY, 415, 10);
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		MouseMove();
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
		MouseMove();
	}
	
	void OnGUI() {
		// A higher depth draws behind GUI from scripts with lower depth values.
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, pausaBackground);
		
		if (GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)) {
			if (back.linkScene != Scene.None) {
				ButtonAction(back.linkScene);
			} else {
				ButtonAction(back.action);
			}
			ClickSound();
		}
		
		Event e = Event.current;
		if (e.type == EventType.KeyDown) {
			switch (e.keyCode) {
				case KeyCode.Return:
					if (menu.releaseReturn) {
						menu.releaseReturn = false;
						if (back.linkScene != Scene.None) {
							ButtonAction(back.linkScene);
						} else {
							ButtonAction(back.action);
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
			// Any key release re-arms both shared latches.
			menu.releaseEscape = true;
			menu.releaseReturn = true;
		}
		
		// AudioListener.volume is the global volume for all sound; the thumb is 0.1 wide over the
		// range 0 to 1, and the value is written back on every GUI event.
		AudioListener.volume = GUI.HorizontalScrollbar(scrollRect, AudioListener.volume, 0.1f, 0.0f, 1.0f);
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	/// <summary>
	/// Action strings are ignored on this screen.
	/// </summary>
	public void ButtonAction(string newAction) {
		
	}
	
	public void ClickSound() {
		// Plays the AudioSource on the root object, the one holding PauseMainMenu.
		transform.root.audio.Play();
	}
}
