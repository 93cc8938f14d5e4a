/*
 * Plays a looping credits video on the GUITexture tagged VideoPlayer behind a background image. It
 * leaves for backScreen, stopping the video first, when Return, Escape or the back button is used.
 */
using UnityEngine;

public class MenuCreditos : MonoBehaviour {
	
	public Texture2D background;
	
	private Rect backRect;
	
	public Scene backScreen;
	
	public MovieTexture video;
	private GUITexture projector;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private MainMenu menu;
	
	public Btn back;
	
	private void Awake() {
		// Runs in Awake so the projector is found before Start assigns the video to it.
		projector = GameObject.FindWithTag("VideoPlayer").GetComponent<GUITexture>();
	}
	
	public void Start() {
		back.Focus = true;
		
		menu = transform.root.GetComponent<MainMenu>();
		
		backRect = new Rect(0, 0, background.width, background.height);
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		MouseMove();
		
		projector.texture = video;
		
		video.loop = true;
		video.Play();
		print(projector.texture);
		
		MouseMove();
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
	}
	
	private void OnGUI() {
		Event keyPressed = Event.current;
		
		// Both keys act on key-down and clear their release flag first, as the other screens do,
		// so that the key's release does not act again on the screen that is shown next.
		if(keyPressed.type == EventType.KeyDown) {
			switch( keyPressed.keyCode ) {
				case KeyCode.Return:
					menu.releaseReturn = false;
					ButtonAction("Atras");
					break;
				case KeyCode.Escape:
					menu.releaseEscape = false;
					ButtonAction("Atras");
					break;
			}
		} else if(keyPressed.type == EventType.KeyUp) {
			menu.releaseEscape = true;
			menu.releaseReturn = true;
		}
		
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, background);
		
		if(GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)) {
			// On this screen a non-empty action takes precedence over linkScene.
			if(back.action != string.Empty) {
				ButtonAction(back.action);	
			} else if(back.linkScene != Scene.None) {
				ButtonAction(back.linkScene);	
			}
			
			ClickSound();
		}
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	/// <summary>
	/// The video is stopped before the screen is switched.
	/// </summary>
	public void ButtonAction(string newAction) {
		if(newAction == "Atras") {
			video.Stop();
			menu.ViewScreenMenu(backScreen);
		}
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
