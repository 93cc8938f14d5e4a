/*
 * Shows a picture-quality screen with a horizontal scrollbar that snaps to three quality levels,
 * and a single back button. Start reads the current QualitySettings level into calidad and sets a
 * matching slider position. On each left mouse release, OnGUI calls CorrectScroll, which snaps the
 * slider and applies the level when it differs from calidad. Back, Return and Escape go through
 * MainMenu on the root.
 */
using UnityEngine;

public class MenuVideo : MonoBehaviour {
	// Pausa
	public Texture2D pausaBackground;
	
	// Título de la pantalla
	public Texture2D screenTitle;
	public int titleX;
	public int titleY;
	private Rect titleRect;
	
	// Barra de scroll
	public int scrollX;
	public int scrollY;
	private Rect scrollRect;
	
	// Rect del fondo
	private Rect backRect;
	
	// Botón de volver a la pantalla anterior
	public Scene backScreen;
	public Btn back;
	
	// Mouse
	private Vector2 lastMousePos;
	private Vector2 mousePos;
	
	// Para la pantalla en si
	private MainMenu menu;
	/// <summary>
	/// The level last read in Start or applied by CorrectScroll; comparing against it means
	/// QualitySettings is set only when the tier changes.
	/// </summary>
	private QualityLevel calidad;
	/// <summary>
	/// Slider value; the snapped positions are 0, 0.45 and 1.
	/// </summary>
	private float newCalidad;
	
	public void Start() {
		back.Focus = true;
		newCalidad = 0;
		menu = transform.root.GetComponent<MainMenu>();
		if (screenTitle != null) {
			titleRect = new Rect(titleX,titleY,screenTitle.width,screenTitle.height);
		}
		// Creo el rect del fondo partiendo de su ancho y alto
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);	
		// The scrollbar is a fixed 507 by 10 pixels, placed at the position set in the Inspector.
		scrollRect = new Rect(scrollX, scrollY, 507, 10	);	
		
		// Obtengo la posición del mouse
		lastMousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		MouseMove();
		// Any level other than these three stays in calidad, so whichever band is chosen applies,
		// and leaves the slider at 0.
		calidad = QualitySettings.currentLevel;
		if (QualitySettings.currentLevel == QualityLevel.Fastest) {
			calidad = QualityLevel.Fastest;		
			newCalidad = 0;
		} else if (QualitySettings.currentLevel == QualityLevel.Simple) {
			calidad = QualityLevel.Simple;
			newCalidad = 0.45f;
		} else if (QualitySettings.currentLevel == QualityLevel.Fantastic) {
			calidad = QualityLevel.Fantastic;	
			newCalidad = 1;
		}
	}
	
	// Detecta el movimiento del mouse
	private bool MouseMove() {
		mousePos = new Vector2(	Input.mousePosition.x,Screen.height-Input.mousePosition.y );
		if (mousePos == lastMousePos)
			return false;
		lastMousePos = mousePos;

		
		return true;
	}
	
	// Detecta que el mouse se mueva
	private void Update() {		
		MouseMove();
	}
	
	private void OnGUI() {

		GUI.depth = 100;
		
		// Dibujo el fondo
		GUI.DrawTexture(backRect, pausaBackground);
		
		
		// Título de la pantalla
		if (screenTitle != null) {
			GUI.DrawTexture(titleRect, screenTitle);
		}
		
		// Botón
		if(GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)) {
			if (back.linkScene != Scene.None) {
				ButtonAction(back.linkScene);
			} else {
				ButtonAction(back.action);
			}
			ClickSound();
		}
		
		
		Event _event = Event.current;
		
		switch (_event.type) {
		case EventType.KeyUp:
			switch (_event.keyCode) {
			case KeyCode.Return:
				if(menu.releaseReturn) {
					menu.releaseReturn = false;
					if (back.linkScene != Scene.None) {
						ButtonAction(back.linkScene);
					} else {
						ButtonAction(back.action);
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
		
		// Cuando el mouse hace click corrije los números que puede tomar la barra scroll porque no le puedo dar otro rango
		if(_event.type == EventType.MouseUp && _event.button == 0) {
			// On the release, so it snaps the value that the drag just left.
			CorrectScroll();
		}
		
		// Barra scroll
		newCalidad = GUI.HorizontalScrollbar(scrollRect, newCalidad, 0.1f, 0, 1);
	}
	
	private void CorrectScroll() {
		// Splits 0 to 1 into thirds: 0.2 gives Fastest and 0, 0.5 gives Simple and 0.45, 0.8 gives
		// Fantastic and 1. A value below 0 fails the first two tests and also ends in Fantastic.
		QualityLevel quality = QualityLevel.Simple;
		if(newCalidad >= 0 && newCalidad <= 0.33) {
			quality = QualityLevel.Fastest;
		} else if(newCalidad > 0.33 && newCalidad <= 0.66) {
			quality = QualityLevel.Simple;
		} else {
			quality = QualityLevel.Fantastic;
		}
		
		if(quality == QualityLevel.Fastest) {
			newCalidad = 0;
		} else if(quality == QualityLevel.Simple) {
			newCalidad = 0.45f;
		} else if(quality == QualityLevel.Fantastic) {
			newCalidad = 1;
		}
		
		if(quality != calidad) {
			calidad = quality;
			QualitySettings.currentLevel = calidad;	
			print(QualitySettings.currentLevel);
		}
	}
	
	// Acciones particulares de cada bottón
	public void ButtonAction(Scene newScene) {
		menu.ViewScreenMenu(newScene);
	}
	
	/// <summary>
	/// Empty, so on this screen the back button only does anything through its linkScene.
	/// </summary>
	public void ButtonAction(string newAction) {
	}
	
	public void ClickSound() {
		transform.root.audio.Play();
	}
}
