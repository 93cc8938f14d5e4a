/*
 * The game's control object (tag GameControl), kept across level loads; a copy that a later scene
 * brings destroys itself at once. It keeps the chosen profile or saved player number (CanPlayer)
 * and hands it to the save screen (GetSelected2). Saved games name the loading scene
 * ("Loading_NivelN") and a restart names the bare level ("NivelN"): LoadLevel loads that level's
 * loading scene, and GetLoadTo tells the loading screen which level it loads. The level exits
 * say through UpdateDestroyPlayer whether the player kept across the load is destroyed when the
 * next level arrives.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {
	
	private int player = 1;
	private bool destroyPlayer;
	/// <summary>
	/// The player while destroyPlayer is set; it is still there after a load only if it was kept.
	/// </summary>
	private GameObject playerToDestroy;
	private GameObject pauseMenu;
	
	void Awake() {
		if (FindObjectsOfType(typeof(GameControl)).Length > 1) {
			DestroyImmediate(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	public void CanPlayer(int selected) {
		player = selected;
	}
	
	public void GetSelected2(int[] selected) {
		selected[0] = player;
	}
	
	public void LoadLevel(string level) {
		Application.LoadLevel("Loading_" + level.Replace("Loading_", string.Empty));
	}
	
	public void GetLoadTo(string[] loadTo) {
		loadTo[0] = Application.loadedLevelName.Replace("Loading_", string.Empty);
	}
	
	public void UpdateDestroyPlayer(bool destroy) {
		destroyPlayer = destroy;
	}
	
	public void RegisterMenu(GameObject menu) {
		pauseMenu = menu;
	}
	
	// Runs after the exits' Update, so a player kept in the same frame is caught before the load.
	void LateUpdate() {
		playerToDestroy = destroyPlayer ? GameObject.FindWithTag("Player") : null;
	}
	
	void OnLevelWasLoaded(int level) {
		if (playerToDestroy != null) {
			Destroy(playerToDestroy);
		}
	}
}
