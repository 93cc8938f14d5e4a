/*
 * Root of the main-menu scene, counterpart of PauseMainMenu: it holds one field per screen and
 * the Return and Escape latches that the screens share, and ViewScreenMenu disables the current
 * screen, then enables the chosen one and reruns its Start. Principal is the start screen; its
 * object's AudioSource is the one the screens' ClickSound plays.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	private Scene current = Scene.Principal;
	public MenuPrincipal principal;
	public MenuPerfil perfil;
	public MenuIdent ident;
	public MenuCargar cargar;
	public MenuOpciones opciones;
	public MenuVideo video;
	public MenuControles controles;
	public MenuCreditos creditos;
	
	[HideInInspector]
	public bool releaseReturn = true;
	[HideInInspector]
	public bool releaseEscape = true;
	
	public void ViewScreenMenu(Scene scene) {
		MonoBehaviour screen = ScreenOf(current);
		if (screen != null) {
			screen.enabled = false;
		}
		
		screen = ScreenOf(scene);
		if (screen != null) {
			screen.enabled = true;
			// Unity runs a component's own Start only once, and each visit must reset the screen.
			screen.SendMessage("Start", SendMessageOptions.RequireReceiver);
		}
		
		current = scene;
	}
	
	private MonoBehaviour ScreenOf(Scene scene) {
		switch (scene) {
			case Scene.Principal: return principal;
			case Scene.Perfil: return perfil;
			case Scene.Indetificacion: return ident;
			case Scene.Cargar: return cargar;
			case Scene.Opciones: return opciones;
			case Scene.OpcionesVideo: return video;
			case Scene.OpcionesControles: return controles;
			case Scene.Creditos: return creditos;
		}
		return null;
	}
}
