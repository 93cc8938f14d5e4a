/*
 * Name entry screen where a text field, focused on every GUI pass, takes up to 30 characters. The
 * accept button is enabled only while the field holds text, and accepting loads the Video_Campanna
 * level. Cancel and Escape switch screens through MainMenu. Update checks the text length each
 * frame and enables or disables accept whenever it changes between empty and non-empty, which also
 * moves focus between the two buttons.
 */
using UnityEngine;

public class MenuIdent : MonoBehaviour {
	
	private string ident = string.Empty;
	public GUIStyle textFieldStyle;
	
	public Texture2D background;
	
	public Texture2D screenTitle;
	public int titleX;
	public int titleY;
	private Rect titleRect;
	
	private Rect backRect;
	
	public Scene backScreen;
	
	public Btn cancelar;
	public BtnDisable aceptar;
	
	private int focusIndex;
	
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	private MainMenu menu;
	
	/// <summary>
	/// Text length seen in the previous Update, used to detect the change between empty and
	/// non-empty.
	/// </summary>
	private int lastLength;
	
	private Color color;
	
	/// <summary>
	/// True until the first OnGUI pass, which clears ident instead of drawing the field.
	/// </summary>
	private bool first;
	private string nombre;
	
	public void Start() {
		nombre = string.Empty;
		
		menu = transform.root.GetComponent<MainMenu>();
		
		if(screenTitle != null) {
			titleRect = new Rect(titleX, titleY, screenTitle.width, screenTitle.height);
		}
		
		backRect = new Rect(0, 0, background.width, background.height);
		
		ResetFocus();
		
		lastMousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		lastLength = 0;
		
		// Text selection colour applied to the GUI skin in OnGUI.
		color = new Color(0.26f, 0.39f, 0.20f, .69f);
		
		ident = string.Empty;
		first = true;
		
		EnableAceptar(false);
		MouseMove();
	}
	
	private void Update() {
		if(MouseMove()) {
			if(cancelar.MouseOver(mousePos)) {
				if(focusIndex != 1) {
					aceptar.Focus = false;
					focusIndex = 1;
					cancelar.Focus = true;
				}
			}
			
			if(aceptar.MouseOver(mousePos)) {
				if(focusIndex != 0 && ! aceptar.Disable) {
					cancelar.Focus = false;
					focusIndex = 0;
					aceptar.Focus = true;
				}
			}
		}
		
		// Only a change calls EnableAceptar, so focus set by hover or keys is not overwritten
		// every frame; typing the first character enables accept and moves focus to it.
		if(lastLength > 0 && ident.Length == 0) {
			EnableAceptar(false);
		} else if(lastLength == 0 && ident.Length > 0) {
			EnableAceptar(true);
		}
		
		lastLength = ident.Length;
	}
	
	public void ResetFocus() {
		focusIndex = 1;
		
		cancelar.Focus = true;
		aceptar.Focus = false;
	}
	
	private bool MouseMove() {
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		
		if(mousePos == lastMousePos) {
			return false;
		}
		
		lastMousePos = mousePos;
		
		return true;
	}
	
	private void OnGUI() {
		Event keyPressed = Event.current;
		
		if(keyPressed.type == EventType.KeyDown) {
			switch( keyPressed.keyCode ) {
				case KeyCode.Return:
					if(menu.releaseReturn == true) {
						menu.releaseReturn = false;
						
						// focusIndex is 0 only while accept is enabled, so Return cannot accept an
						// empty name.
						if(focusIndex == 0) {
							if(aceptar.linkScene != Scene.None) {
								ButtonAction(aceptar.linkScene);	
							} else {
								ButtonAction(aceptar.action);
							}
						} else {
							if(cancelar.linkScene != Scene.None) {
								ButtonAction(cancelar.linkScene);	
							} else {
								ButtonAction(cancelar.action);
							}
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
		
		GUI.depth = 100;
		
		GUI.DrawTexture(backRect, background);
		if(screenTitle != null) {
			GUI.DrawTexture(titleRect, screenTitle);
		}
		
		if(GUI.Button(cancelar.btnRect, cancelar.btnTexture, cancelar.btnStyle)) {
			
			if(cancelar.linkScene != Scene.None) {
				ButtonAction(cancelar.linkScene);	
			} else {
				ButtonAction(cancelar.action);
			}
			
			ClickSound();
		}
		
		if(GUI.Button(aceptar.btnRect, aceptar.btnTexture, aceptar.btnStyle)) {
			
			if(!aceptar.Disable) {
				if(aceptar.linkScene != Scene.None) {
					ButtonAction(aceptar.linkScene);	
				} else {
					ButtonAction(aceptar.action);
				}
				
				ClickSound();
			}
		}
		
		// The field is named and focused on each pass so typing goes to it without a click.
		GUI.skin.settings.selectionColor = color;
		
		GUI.SetNextControlName("TextField");
		GUI.FocusControl("TextField"); 
		
		if(first) {
			ident = string.Empty;
			first = false;
		} else {
			// The text is capped at 30 characters.
			ident = GUI.TextField(new Rect(216, 330, 368, 30), ident, 30, textFieldStyle);
			nombre = ident;
		}
		
		// Any event with the Return key code clears the text; the next Update sees the length drop
		// to 0 and disables accept.
		if(keyPressed.keyCode == KeyCode.Return) {
			ident = string.Empty; 
		}
	}
	
	public void EnableAceptar(bool state) {
		if(state) {
			focusIndex = 0;
			aceptar.Disable = false;
			aceptar.Focus = true;
			cancelar.Focus = false;	
		} else {
			focusIndex = 1;
			aceptar.Focus = false;
			aceptar.Disable = true;
			cancelar.Focus = true;
		}
	}
	
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	/// <summary>
	/// Loads the level by name, leaving the menu scene.
	/// </summary>
	public void ButtonAction(string newAction) {
		if(newAction == "Aceptar") {
			Application.LoadLevel("Video_Campanna");
		}
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
