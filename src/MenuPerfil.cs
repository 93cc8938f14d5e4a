/*
 * Shows a profile picker: a background, one of three profile pictures changed with left and right
 * arrows (clicked or pressed on the keyboard), and a vertical list of buttons whose focus follows
 * the mouse or the up and down keys. Update reads input and keeps the selected index, the arrow
 * textures and the focused button. OnGUI draws from that state and turns clicks, Return and Escape
 * into ButtonAction calls. Scene changes go through the MainMenu component on the root object, and
 * accepting sends the chosen profile number to the object tagged GameControl.
 */
using UnityEngine;

public class MenuPerfil : MonoBehaviour {
	
	// Fondo de la pantalla
	public Texture2D background;
	
	// Perfiles
	public Texture2D perfil1;
	public Texture2D perfil2;
	public Texture2D perfil3;
	private Rect rectPerfil;
	
	// Flechas de cambiar
	public Texture2D selectRightUp;
	public Texture2D selectRightDown;
	private Texture2D right;
	public int rightX = 713;
	public int rightY = 263;
	private Rect rightRect;
	
	public Texture2D selectLeftUp;
	public Texture2D selectLeftDown;
	private Texture2D left;
	public int leftX = 753;
	public int leftY = 263;
	private Rect leftRect;
	
	/// <summary>
	/// Index of the shown profile picture, kept within 0 to 2 by wrapping: right from 2 gives 0 and
	/// left from 0 gives 2.
	/// </summary>
	private int selected;
	// Timer para las flechas
	private float currentTime;
	private bool rightPress;
	private bool leftPress;
	/// <summary>
	/// Set when an arrow key moved the selection. While it is set, Update adds frame time to
	/// currentTime, and once that passes 1 second it puts both arrows back to their up textures and
	/// clears the flag.
	/// </summary>
	private bool change;
	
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
	/// <summary>
	/// Index into buttons of the button that has Focus set; Return acts on this button.
	/// </summary>
	private int focusIndex;
	
	// Mouse
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	// Para la pantalla en si
	private MainMenu menu;
		
	/// <summary>
	/// Requires background, selectRightUp, selectLeftUp and perfil1 to be assigned and buttons to
	/// be non-empty, because their sizes and buttons[0] are read here. The profile rect takes
	/// perfil1's size, so perfil2 and perfil3 are drawn at that same size.
	/// </summary>
	public void Start() {
		menu = transform.root.GetComponent<MainMenu>();
		if (screenTitle != null) {
			titleRect = new Rect(titleX,titleY,screenTitle.width,screenTitle.height);
		}
		// Creo el rect del fondo partiendo de su ancho y alto
		backRect = new Rect(0, 0, background.width, background.height);
		
		
		// Pongo en focus el primer botón
		ResetFocus();
		
		// Obtengo la posición del mouse
		lastMousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		
		// RECTS DE OPCIONES
		rightRect = new Rect(rightX,rightY,selectRightUp.width,selectRightUp.height);	
		leftRect = new Rect(leftX,leftY,selectLeftUp.width,selectLeftUp.height);	
		
		// RECT DEL PERFIL
		rectPerfil = new Rect(220,131,perfil1.width,perfil1.height);
		
		right = selectRightUp;
		left = selectLeftUp;
		currentTime = 0;
		// lastMousePos already holds this same position, so this call fills mousePos and returns
		// false.
		MouseMove();
	}
	
	// Detecta que el mouse se mueva y setea el foco del botón al que se está encima
	private void Update() {		
		// Hover changes focus only on frames where the cursor moved, so a resting cursor does not
		// take focus back from the up and down keys.
		if(MouseMove()) {
			for (int i = 0; i < buttons.Length; i++) {
				if (buttons[i].MouseOver(mousePos) && focusIndex != i) {		
					buttons[focusIndex].Focus = false;
					focusIndex = i;
					buttons[focusIndex].Focus = true;
				}
			}
		}
		
		// Cambio de perfil
		if (rightRect.Contains(mousePos)) {
			right = selectRightDown;
			if(Input.GetMouseButtonUp(0)) {
				if(selected < 2)
					selected++;
				else
					selected = 0;
				ClickSound();
			}
		} else if(!change) {
			// While a key press shows its arrow pressed, the timer below puts it back.
			right = selectRightUp;
		}
		if (leftRect.Contains(mousePos)) {
			left = selectLeftDown;
			if(Input.GetMouseButtonUp(0)) {
				if(selected > 0)
					selected--;
				else
					selected = 2;
				ClickSound();
			}
		} else if(!change) {
			left = selectLeftUp;
		}
		
		// Teclado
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
		
		 
		
		// The right and left keys step the profile like the arrow clicks, but without the click
		// sound. They raise a press flag that is handled below.
		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			if(selected < 2)
				selected++;
			else
				selected = 0;
			rightPress = true;
		}
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			if(selected > 0)
				selected--;
			else
				selected = 2;
			leftPress = true;
		}
		
		
		// If both keys were pressed in the same frame, right wins. The pressed side shows its down
		// texture, the other side shows up, and the timer restarts.
		if(rightPress) {
			change = true;
			right = selectRightDown;
			left = selectLeftUp;
			currentTime = 0;
			rightPress = false;
		} else if(leftPress) {
			change = true;
			left = selectLeftDown;
			right = selectRightUp;
			currentTime = 0;
			leftPress = false;
		}
		
		if(change) {
			if(currentTime > 1) {
				currentTime = 0;
				right = selectRightUp;
				left = selectLeftUp;
				change = false;
			} else {
				currentTime += Time.deltaTime;
			}
		}
		
	}
	
	// Resetea el focus de los botones
	public void ResetFocus() {
		// Clears focus on every button and gives it to the first one; throws if buttons is empty.
		focusIndex = 0;
		foreach (Btn btn in buttons) {
			btn.Focus = false;
		}
		buttons[focusIndex].Focus = true;
	}
	
	// Detecta el movimiento del mouse
	private bool MouseMove() {
		// Flips y from screen coordinates (origin bottom left) to GUI coordinates (origin top
		// left): on a screen 768 high, an input y of 100 becomes 668. Returns true only when the
		// point differs from the previous call.
		mousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		if (mousePos == lastMousePos)
			return false;
		lastMousePos = mousePos;
		
		return true;
	}
	
	/// <summary>
	/// Runs once per GUI event, several times per frame. GUI.Button reports a click on only one of
	/// those passes, and the key switch below reacts only to KeyUp and MouseDown.
	/// </summary>
	private void OnGUI() {
		GUI.depth = 100;
		
		// Dibujo el fondo
		GUI.DrawTexture(backRect, background);
		
		
		GUI.DrawTexture(rightRect, right);
		GUI.DrawTexture(leftRect, left);
		
		switch (selected) {
		case 0:
			GUI.DrawTexture(rectPerfil, perfil1);
			break;
		case 1:
			GUI.DrawTexture(rectPerfil, perfil2);
			break;
		case 2:
			GUI.DrawTexture(rectPerfil, perfil3);
			break;
		}
		
		// Título de la pantalla
		if (screenTitle != null) {
			GUI.DrawTexture(titleRect, screenTitle);
		}
		
		
		for (int i = 0; i < buttons.Length; i++) {
			// On a click, a non-empty action string takes priority over linkScene. The click sound
			// plays even when the button has neither.
			if (GUI.Button(buttons[i].btnRect, buttons[i].btnTexture, buttons[i].btnStyle)) {
				// Accion particular
				if (buttons[i].action != string.Empty) {
					ButtonAction(buttons[i].action);
				} else if (buttons[i].linkScene != Scene.None) {
					// Cambio de escena en general
					ButtonAction(buttons[i].linkScene);
				}
				
				// Sonido de click
				ClickSound();
			}
		}
		
		Event _event = Event.current;
		
		switch (_event.type) {
		case EventType.KeyUp:
			switch (_event.keyCode) {
			case KeyCode.Return:
				// Return and Escape act only while MainMenu's matching flag is true. The flag is
				// cleared here on use and set again by the mouse-press case below, so one release
				// acts once until it is re-armed.
				if(menu.releaseReturn) {
					menu.releaseReturn = false;
					if (buttons[focusIndex].action != string.Empty) {
						ButtonAction(buttons[focusIndex].action);
					} else if (buttons[focusIndex].linkScene != Scene.None) {
						// Cambio de escena en general
						ButtonAction(buttons[focusIndex].linkScene);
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
	}
	
	// Acciones particulares de cada bottón
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	public void ButtonAction(string newAction) {
		if(newAction == "Aceptar") {
			GameObject controlador = GameObject.FindWithTag("GameControl");
			// Sends the profile number 1 to 3 (selected plus one) as CanPlayer; with
			// RequireReceiver, Unity logs an error if nothing on that object handles it. If no
			// object has the GameControl tag, FindWithTag gives null and this line throws.
			controlador.SendMessage("CanPlayer",(selected+1),SendMessageOptions.RequireReceiver);
			menu.ViewScreenMenu(Scene.Indetificacion);
		}
	}
	
	public void ClickSound() {
		// Plays the AudioSource on the root object, which is also the object that holds MainMenu.
		transform.root.audio.Play();
	}
}
