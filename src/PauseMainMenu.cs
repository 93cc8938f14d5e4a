/*
 * Pauses and resumes play and switches between the pause sub-screens, each a separate component
 * that draws and handles its own input. OpenMenu stops time, pauses sound and shows the main
 * screen. ViewScreenMenu swaps the enabled screen, and CloseMenu undoes the pause and disables
 * every screen. The sub-screens share this object's Return and Escape latches.
 */
using UnityEngine;

public class PauseMainMenu : MonoBehaviour {
	public Texture2D cursor;
	private Vector2 mousePos;
	
	/// <summary>
	/// Screen currently enabled; ViewScreenMenu disables it before enabling the next one.
	/// </summary>
	private Scene current;
	public PauseMenuPrinc pausePrinc;
	public PauseMenuCargar pauseCargar;
	public PauseMenuGuardar pauseGuardar;
	public PausaMenuGuardarNueva pauseNueva;
	public PauseMenuOpciones pauseOpciones;
	public PauseMenuAudio pauseAudio;
	public PauseMenuVideo pauseVideo;
	public PauseMenuControles pauseControles;
	
	/// <summary>
	/// Latches shared by the sub-screens: a held key sends repeated KeyDown events, so each latch
	/// is cleared on the first press and set again on any KeyUp.
	/// </summary>
	[HideInInspector]
	public bool releaseReturn = true;
	[HideInInspector]
	public bool releaseEscape = true;
	[HideInInspector]
	public bool releaseMenuEscape = true;
	
	private bool isShow;
	/// <summary>
	/// Sources paused by OpenMenu; CloseMenu plays this same array again, so OpenMenu must run
	/// first.
	/// </summary>
	private AudioSource[] objectAudio;

	
	// Use this for initialization
	void Start () {
		// The system cursor stays hidden; OnGUI draws the cursor texture instead while the menu is
		// shown.
		Screen.showCursor = false;
		
		current = Scene.PausePrincipal;
		
		GameObject gameControl = GameObject.FindWithTag("GameControl");
		gameControl.SendMessage("RegisterMenu", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	public void OpenMenu() {
		// PAUSAR JUEGO
		Time.timeScale = 0f;
		
		objectAudio = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audio in objectAudio) {
			if (audio.enabled) {
				audio.Pause();
			}
		}
		
		isShow = true;
		pausePrinc.enabled = true;
		// Start is called directly because Unity runs a component's own Start only once, and each
		// opening must reset the screen.
		pausePrinc.Start();
	}
	
	public void CloseMenu() {
		// REANUDAR JUEGO
		Time.timeScale = 1f;
		
		foreach(AudioSource audio in objectAudio) {
			if (audio.enabled) {
				audio.Play();
			}
		}
		
		isShow = false;
		pausePrinc.enabled = false;
		pauseCargar.enabled = false;
		pauseGuardar.enabled = false;
		pauseNueva.enabled = false;
		pauseOpciones.enabled = false;
		pauseAudio.enabled = false;
		pauseVideo.enabled = false;
		pauseControles.enabled = false;
	}
	
	/// <summary>
	/// Disables the current screen, then enables the target and reruns its Start; a target matching
	/// no case leaves no screen enabled.
	/// </summary>
	public void ViewScreenMenu(Scene scene) {
		switch (current) {
			case Scene.PausePrincipal:
				pausePrinc.enabled = false;
				break;
			case Scene.PauseCargar:
				pauseCargar.enabled = false;
				break;
			case Scene.PauseGuardar:
				pauseGuardar.enabled = false;
				break;
			case Scene.PauseGuardarNueva:
				pauseNueva.enabled = false;
				break;
			case Scene.PauseOpciones:
				pauseOpciones.enabled = false;
				break;
			case Scene.PauseAudio:
				pauseAudio.enabled = false;
				break;
			case Scene.PauseVideo:
				pauseVideo.enabled = false;
				break;
			case Scene.PauseControles:
				pauseControles.enabled = false;
				break;
		}
		
		switch (scene) {
			case Scene.PausePrincipal:
				pausePrinc.enabled = true;
				pausePrinc.Start();
				break;
			case Scene.PauseCargar:
				pauseCargar.enabled = true;
				pauseCargar.Start();
				break;
			case Scene.PauseGuardar:
				pauseGuardar.enabled = true;
				pauseGuardar.Start();
				break;
			case Scene.PauseGuardarNueva:
				pauseNueva.enabled = true;
				pauseNueva.Start();
				break;
			case Scene.PauseOpciones:
				pauseOpciones.enabled = true;
				pauseOpciones.Start();
				break;
			case Scene.PauseAudio:
				pauseAudio.enabled = true;
				pauseAudio.Start();
				break;
			case Scene.PauseVideo:
				pauseVideo.enabled = true;
				pauseVideo.Start();
				break;
			case Scene.PauseControles:
				pauseControles.enabled = true;
				pauseControles.Start();
				break;
		}
		
		current = scene;
	}
	
	// Update is called once per frame
	void Update () {
		// Converts to GUI coordinates, whose origin is top-left: on a 600-pixel-high screen a
		// mouse y of 100 becomes 500.
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
	}
	
	void OnGUI() {
		if (isShow) {
			GUI.DrawTexture(new Rect(mousePos.x, mousePos.y, cursor.width, cursor.height), cursor);
		}
		
		Event e = Event.current;
		if (e.type == EventType.KeyDown) {
			// Escape opens the menu only while time is not already stopped, and closes it only
			// from the main screen while pausePrinc.exit is false.
			if (e.keyCode == KeyCode.Escape && releaseMenuEscape) {
				releaseMenuEscape = false;
				if (!isShow && Time.timeScale != 0) {
					OpenMenu();
				} else if (current == Scene.PausePrincipal && isShow && !pausePrinc.exit) {
					CloseMenu();
				}
			}
		} else if (e.type == EventType.KeyUp) {
			releaseMenuEscape = true;
		}
	}
}
