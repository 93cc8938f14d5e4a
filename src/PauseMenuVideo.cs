/*
 * Graphics-quality screen: a horizontal scrollbar with three snap points, 0 for Fastest, 0.45 for
 * Simple and 1 for Fantastic, plus a back button. Start places the thumb from the current quality
 * level. Each left-button release in OnGUI snaps the thumb to its band and applies the level only
 * when it changed. Return and Escape use the shared release flags, as on the other pause screens.
 */
using UnityEngine;

public class PauseMenuVideo : MonoBehaviour {
	
	public Texture2D pausaBackground;
	public int scrollX, scrollY;
	private Rect scrollRect;
	private Rect backRect;
	//Partes xml
	public Scene backScreen;
	public Btn back;
	Vector2 lastMousePos;
	Vector2 mousePos;
	PauseMainMenu menu;
	/// <summary>
	/// calidad is the level last applied; newCalidad is the scrollbar value.
	/// </summary>
	QualityLevel calidad;
	float newCalidad;
	// Use this for initialization
	public void Start () {
		back.Focus = true;
		newCalidad = 0;
		menu = transform.root.GetComponent<PauseMainMenu>();
		backRect = new Rect(0, 0, pausaBackground.width, pausaBackground.height);
		scrollRect = new Rect (scrollX, scrollY,507,10);
		lastMousePos = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		MouseMove();
		// Levels other than these three stay in calidad, so whichever band is chosen applies, and
		// leave the thumb at 0.
		calidad = QualitySettings.currentLevel;
		if (QualitySettings.currentLevel == QualityLevel.Fastest){
			calidad = QualityLevel.Fastest;
			newCalidad = 0.0f;
		} else if (QualitySettings.currentLevel == QualityLevel.Simple){
			calidad = QualityLevel.Simple;
			newCalidad = 0.45f;
		} else if (QualitySettings.currentLevel == QualityLevel.Fantastic){
			calidad = QualityLevel.Fantastic;
			newCalidad = 1.0f;
		}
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
	
	// Update is called once per frame
	void Update () {
		MouseMove();
	}
	void OnGUI(){
		GUI.depth = 100;
		GUI.DrawTexture(backRect,pausaBackground);
		if(GUI.Button(back.btnRect, back.btnTexture, back.btnStyle)){
			if (back.linkScene != Scene.None){
				ButtonAction(back.linkScene);
			} else {
				ButtonAction(back.action);
			}
			ClickSound();
		}
		Event e = Event.current;
		if (e.type == EventType.keyDown){
			switch (e.keyCode){
			case KeyCode.Return:
				if (menu.releaseReturn){
					menu.releaseReturn = false;
					if (back.linkScene != Scene.None){
						ButtonAction(back.linkScene);
					} else {
						ButtonAction(back.action);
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
		// CorrectScroll runs before the scrollbar is drawn, so the scrollbar receives the snapped
		// value on the same event.
		if (e.type == EventType.mouseUp && e.button == 0){
			CorrectScroll();
		}
		newCalidad = GUI.HorizontalScrollbar(scrollRect, newCalidad, 0.1f, 0.0f, 1.0f);
	}
	/// <summary>
	/// Bands: up to 0.33 is Fastest, up to 0.66 is Simple, and anything above is Fantastic.
	/// Dragging to 0.5 gives Simple and snaps the thumb to 0.45; 0.8 gives Fantastic and snaps to
	/// 1.
	/// </summary>
	void CorrectScroll(){
		QualityLevel quality = QualityLevel.Simple;
		if (newCalidad >= 0.0f && newCalidad <= 0.33){
			quality = QualityLevel.Fastest;
		} else if (newCalidad > 0.33 && newCalidad <= 0.66){
			quality = QualityLevel.Simple;
		} else {
			quality = QualityLevel.Fantastic;
		}
		if (quality == QualityLevel.Fastest){
			newCalidad = 0.0f;
		} else if (quality == QualityLevel.Simple){
			newCalidad = 0.45f;
		} else if (quality == QualityLevel.Fantastic){
			newCalidad = 1.0f;
		}
		// QualitySettings is written only when the band differs from the level last applied, so
		// releasing the mouse inside the same band changes nothing.
		if (quality != calidad){
			calidad = quality;
			QualitySettings.currentLevel = calidad;
			print(QualitySettings.currentLevel);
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
