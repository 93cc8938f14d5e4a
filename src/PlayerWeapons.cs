/*
 * Turns player input into weapon actions and draws the weapon HUD. Awake finds the camera named
 * "Hud Camera" and initialises the attached WeaponList, which has to happen before Start selects
 * the Principal slot. Update, while time scale is not 0, switches slots, starts firing, starts
 * reloads and toggles the scope, then eases the main camera's field of view toward the current
 * target. Zoom keeps isZoomed, the crosshair, the weapon camera and mouse sensitivity in step with
 * each other. OnGUI draws the scope overlay, the crosshair and the weapon frame with ammo icons,
 * and refetches the numbers from WeaponList.DrawHud only when hud_change was set by a switch, a
 * shot or a HudChange message.
 */
using UnityEngine;

public class PlayerWeapons : MonoBehaviour {

	// Icons of weapons
	public Texture2D frameSpringfield;
	public Texture2D ammoSpringfield;
	public Texture2D zoomSpringfield; // Textura usada para dibujar el zoom
	public Texture2D frameColt45;
	public Texture2D ammoColt45;
	public Texture2D frameCarabine;
	public Texture2D ammoCarabine;
	public Texture2D frameThompson;
	public Texture2D ammoThompson;
	public Texture2D frameGrenade;
	public Texture2D frameMolotov;

	// Crosshair that is displayed in the center of the screen
	public Texture2D crosshairTexture; // Crosshair texture (it changes)
	/// <summary>
	/// Set once in Start to centre the texture: on an 800 by 600 screen with a 32 by 32 crosshair
	/// it lands at x 384, y 284.
	/// </summary>
	private Rect position; // Position in the screen of the texture
	private bool showCrosshair = true; // If true the crosshaire is shown unless it is zoom

	// Parameters for wepons feature and drawing
	private float weapon_id;
	private float ammo;
	private float clip_total; 
	private float pixelPerAmmo;
	
	/// <summary>
	/// Target of the zoom-in easing in Update; Zoom overwrites it with the value from
	/// WeaponList.ZoomIn when zooming and resets it to normalZoomFOV otherwise.
	/// </summary>
	private float maxZoomFOV = 10f; // Max field of view in zoom mode
	private float normalZoomFOV = 60f; // Normal field of view

	/// <summary>
	/// Set by every Zoom call and cleared by Update only once the field of view equals its target
	/// exactly, so the easing carries on across frames.
	/// </summary>
	private bool updateZoom; // Activate zoom transition 
	private bool isZoomed; // True if we are zoomned. False in other case.

	/// <summary>
	/// Starts true so the first OnGUI fills par before the switch reads it; OnGUI clears it after
	/// each refetch.
	/// </summary>
	private bool hud_change = true; // True if there are changes in ammo or weapons
	/// <summary>
	/// Cached result of WeaponList.DrawHud: index 0 selects the drawing case, 1 is the number of
	/// round icons, 2 is the number printed beside the frame and 3 is the per-icon spacing.
	/// </summary>
	private float[] par; // Use for drawing

	// Weapons and their variables
	private WeaponList weapons;

	// Weapon rendering camera
	private Camera weaponCamera;



	void Awake() {
		// Get the camera for render weapons
		foreach (Camera camera in Camera.allCameras) {
			// Matched by exact GameObject name; the first camera with that name wins.
			if (camera.name == "Hud Camera") {
				weaponCamera = camera;
				break;
			}            
		}
		// If we could not find the camera, print an error
		if (weaponCamera == null) {
			Debug.LogError("Imposible to find hud camera");
		}
		
		// Get the attached weaponlist
		weapons = GetComponent<WeaponList>();
		// Init runs in Awake so the list is ready before Start asks it to change weapon.
		weapons.Init();

	}

	void Start () {

		Screen.showCursor = false; 

		// Position of crosshair in the center of the screen
		position = new Rect((Screen.width - crosshairTexture.width)/2, (Screen.height - crosshairTexture.height)/2, crosshairTexture.width, crosshairTexture.height);


		// At the beginning let's take the fist weapon
		weapons.ChangeWeapon("Principal", false);
		hud_change = true;
	}


	// In order to zoom we have to press button right (if we have a weapon with zoom capabilities, of course)
	public void Zoom(bool confirm) {

		// Update camera zoom
		updateZoom = true;

		// Press the zoom button or disactive zoom scene
		// If we want to zoom (confirm: true) then negate the old value:
		// if we were zoomed, now we have to disactive it and viceversa.
		if (confirm) {
			// Toggle: a second press while zoomed turns the scope off.
			isZoomed = !isZoomed;
		}else {
			// Slot switches call Zoom(false), so changing weapon always leaves the scope.
			isZoomed = false;
		}

		// If we want to zoom and our weapon has these kind of capabilities
		if (isZoomed && weapons.ZoomIn() != -1) {
			// A return of -1 from ZoomIn means the current weapon has no scope, in which case the
			// else branch runs and the view eases back to normal.
			maxZoomFOV = weapons.ZoomIn(); // Change zoom in the max zoom
			// Change to zoom mode
			weapons.is_zoom = true;
			// In case we are in process of reload, now is illegal
			if (weapons.is_reload) {
				// A reload in progress when the scope comes up is interrupted through a WeaponList
				// coroutine.
				StartCoroutine(weapons.Interruption(true));
			}

			// In zoom hud mode let's unable the crosshair
			showCrosshair = false;
			// And let's disable the camera that renders the little weapon on the screen
			weaponCamera.enabled = false;
			// Change sensitivity of mouse in zoom mode
			SendMessageUpwards("SetSensitivity", 1);
		}else {
			// Every other case let's unabled the zoom mode
			isZoomed = false;
			// Also reached when confirm was true but the weapon cannot zoom, which is why isZoomed
			// is forced back to false here.
			weapons.is_zoom = false;
			weaponCamera.enabled = true;
			// 1 is sent when zoomed and -1 when not; the message goes to this object and its
			// parents.
			SendMessageUpwards("SetSensitivity", -1);

			// In case we are in process of reload the crosshair will not activated. Note we are could be zoom without reloading.
			if (!weapons.is_reload) {
				// Let's activate the crosshair automatically
				showCrosshair = true;
			}
			// Put the max zoom in the normal one
			maxZoomFOV = normalZoomFOV;
		}
	}
	
	void Update () {

		// With time scale 0 all input, firing and zoom easing are skipped, so a scope transition
		// freezes while paused.
		if (Time.timeScale != 0) {

			if (Input.GetButtonDown("Principal")) {
				// Only a successful switch drops the scope and marks the HUD for refetch; a false
				// result leaves both as they were.
				if (weapons.ChangeWeapon("Principal", false)) {
					Zoom(false);
					hud_change = true;
				}
			}

			if (Input.GetButtonDown("Secondary")) {
				if (weapons.ChangeWeapon("Secondary", false)) {
					Zoom(false);
					hud_change = true;
				}
			}

			if (Input.GetButtonDown("Complementary")) {
				if (weapons.ChangeWeapon("Complementary", false)) {
					Zoom(false);
					hud_change = true;

				}
			}

			// To fire we have to keep pressed left button. Note it will fire no mather if the frame rate is different between computers.
			// For example: if we have a pistol that shot 3 time per second but our computer only has buil-in 10 frames, 
			// we will only be able to shot every 3 frames. If we have a computer with 30 frames no problem.
			if (Input.GetButton("Fire1")) {
				// Start secuence of shoots
				StartCoroutine(weapons.Fire());
				// Set on every frame the button is held, so the HUD numbers are refetched on each
				// of those frames.
				hud_change = true;
			}

			/**
			 * Let's set a nice scenario. We want that all weapons can change instantly from one category to another
			 * So this, we can reload a Secundary weapon and at the same time shot with Principal.
			 */
			if (Input.GetButtonDown("Reload")) {
				// Only starts the reload; whether it proceeds is decided inside WeaponList.
				weapons.StartReload();
			}

			/**
			 * The ZoomOrFire2 is a solution for a common problem. Normaly right button is fire2 and its funcionality is 
			 * shooting no moving (that is)
			 * But in the other hand right button is zoom for our views. So, in order to satisfy both functions, I need
			 * to unify them. If our weapon has zoom capabilities, then we will act as a zoom. Otherwose, the idle mode will
			 * be actived.
			 */
			if (Input.GetButtonDown("ZoomOrFire2")) {
				// Zoom(true) toggles the scope; weapons without zoom fall into its reset branch.
				Zoom(true);
			}

			// If we actived the zoom let's extra field it of view of the camera
			if (isZoomed && updateZoom) {
				if (Camera.main.fieldOfView != maxZoomFOV) {
					// Lerp with t = deltaTime*20 closes a fixed share of the gap each frame: at 60
					// frames per second t is about 0.33, so from 60 toward 10 the first frame
					// gives about 43.3 and the next about 32.2. Once deltaTime reaches 0.05, t is
					// clamped to 1 and the target is hit in one step.
					Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, maxZoomFOV, Time.deltaTime * 20);
				}else {
					updateZoom = false;	
				}
				// Otherwise, let's decreased it for achieving the zomm out
			}else if (updateZoom) {
				if (Camera.main.fieldOfView != normalZoomFOV) {
					// Same easing back toward 60; it also runs after any Zoom call that leaves the
					// scope, such as a slot switch.
					Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, normalZoomFOV, Time.deltaTime * 20);
				}else {
					updateZoom = false;	
				}
			}
		}
	}


	// Update the hud
	public void HudChange() {
		hud_change = true;
	}

	// Do or not show the crosshair
	public void ShowCrosshair(bool info) {
		showCrosshair = info;
	}

	// Draw icons in screen
	void OnGUI() {
		// With time scale 0 the whole HUD, crosshair included, is hidden.
		if (Time.timeScale != 0) {

			if (isZoomed) {
				// Drawn at the texture's own pixel size from the top-left corner, not stretched to
				// the screen.
				GUI.DrawTexture(new Rect(0, 0, zoomSpringfield.width, zoomSpringfield.height), zoomSpringfield);
			}

			if (showCrosshair) {
				// Draw the crosshair in the middle of the screen allways
				GUI.DrawTexture(position, crosshairTexture);
			}

			// The following graphics are continously changing
			if (hud_change) {
				// DrawHud is called only when something changed; otherwise the cached par array is
				// drawn again.
				par = weapons.DrawHud();
				hud_change = false;
			}

			// sign flips before each icon, so icons alternate 1.5 pixels either side of the
			// column: first -1.5, then +1.5.
			float sign = 1.5f;
			float space = 0.5f; // Space between consecutive bullets

			// Switch betine the possible cases yes it is ugly but it is too much effective and easier for this simple case
			switch((int)par[0]) {
			// Draws nothing and logs a message on every OnGUI call.
			case -1:
				Debug.Log("par[0] = -1");
				break;

			case 0:
				// Draw the Springfield frame
				Rect frameSpringfieldPos = new Rect(Screen.width - 22 - frameSpringfield.width, Screen.height - 15 - frameSpringfield.height, frameSpringfield.width, frameSpringfield.height);
				// Frame anchored 22 pixels from the right edge and 15 from the bottom.
				GUI.DrawTexture(frameSpringfieldPos, frameSpringfield);
				// Bullets are drawn in unique file each one because the space between them is not constant; there is two squeeze between bullets created by hit
				for (int i=0; i<par[1]; i++) { // For each bullet draw it
					sign *= -1; // This is for creating the squeeze effect

					// Create rectangle, one for each bullet
					Rect ammoSpringfieldPos = new Rect(Screen.width - 22 - ammoSpringfield.width + sign, Screen.height - ammoSpringfield.height - 65 - i*(space+par[3]), ammoSpringfield.width, ammoSpringfield.height);

					// Draw it with texture
					GUI.DrawTexture(ammoSpringfieldPos, ammoSpringfield);
				}

				// Draw total bullets
				GUI.color = Color.yellow;
				// The count sits 37 pixels right of and 17 pixels below the frame's top-left
				// corner, since the frame itself is inset by 22 and 15.
				GUI.Label(new Rect(Screen.width - frameSpringfield.width + 15, Screen.height - frameSpringfield.height + 2, 100, 20), par[2]+"");
				// Colour goes back to white so later GUI drawing is not tinted yellow.
				GUI.color = Color.white;
				break;

			case 1:
				// Cases 1 to 3 repeat the case 0 layout with their own frame and round textures.
				Rect frameColt45Pos = new Rect(Screen.width - 22 - frameColt45.width, Screen.height - 15 - frameColt45.height, frameColt45.width, frameColt45.height);
				GUI.DrawTexture(frameColt45Pos, frameColt45);
				for (int i=0; i<par[1]; i++) {
					sign *= -1;
					Rect ammoColt45Pos = new Rect(Screen.width - 22 - ammoColt45.width + sign, Screen.height - ammoColt45.height - 65 - i*(space+par[3]), ammoColt45.width, ammoColt45.height);
					GUI.DrawTexture(ammoColt45Pos, ammoColt45);
				}
				GUI.color = Color.yellow;
				GUI.Label(new Rect(Screen.width - frameColt45.width + 15, Screen.height - frameColt45.height + 2, 100, 20), par[2]+"");
				GUI.color = Color.white;
				break;

			case 2:
				Rect frameCarabinePos = new Rect(Screen.width - 22 - frameCarabine.width, Screen.height - 15 - frameCarabine.height, frameCarabine.width, frameCarabine.height);
				GUI.DrawTexture(frameCarabinePos, frameCarabine);
				for (int i=0; i<par[1]; i++) {
					sign *= -1;
					Rect ammoCarabinePos = new Rect(Screen.width - 22 - ammoCarabine.width + sign, Screen.height - ammoCarabine.height - 65 - i*(space+par[3]), ammoCarabine.width, ammoCarabine.height);
					GUI.DrawTexture(ammoCarabinePos, ammoCarabine);
				}
				GUI.color = Color.yellow;
				GUI.Label(new Rect(Screen.width - frameCarabine.width + 15, Screen.height - frameCarabine.height + 2, 100, 20), par[2]+"");
				GUI.color = Color.white;
				break;

			case 3:
				Rect frameThompsonPos = new Rect(Screen.width - 22 - frameThompson.width, Screen.height - 15 - frameThompson.height, frameThompson.width, frameThompson.height);
				GUI.DrawTexture(frameThompsonPos, frameThompson);
				for (int i=0; i<par[1]; i++) {
					sign *= -1;
					Rect ammoThompsonPos = new Rect(Screen.width - 22 - ammoThompson.width + sign, Screen.height - ammoThompson.height - 65 - i*(space+par[3]), ammoThompson.width, ammoThompson.height);
					GUI.DrawTexture(ammoThompsonPos, ammoThompson);
				}
				GUI.color = Color.yellow;
				GUI.Label(new Rect(Screen.width - frameThompson.width + 15, Screen.height - frameThompson.height + 2, 100, 20), par[2]+"");
				GUI.color = Color.white;
				break;

			case 4:
				// Cases 4 and 5 draw only the frame and the count, with no round icons.
				Rect frameGrenadePos = new Rect(Screen.width - 22 - frameGrenade.width, Screen.height - 15 - frameGrenade.height, frameGrenade.width, frameGrenade.height);
				GUI.DrawTexture(frameGrenadePos, frameGrenade);
				GUI.color = Color.yellow;
				GUI.Label(new Rect(Screen.width - frameGrenade.width + 15, Screen.height - frameGrenade.height + 2, 100, 20), par[2]+"");
				GUI.color = Color.white;
				break;

			case 5:
				Rect frameMolotovPos = new Rect(Screen.width - 22 - frameMolotov.width, Screen.height - 15 - frameMolotov.height, frameMolotov.width, frameMolotov.height);
				GUI.DrawTexture(frameMolotovPos, frameMolotov);
				GUI.color = Color.yellow;
				GUI.Label(new Rect(Screen.width - frameMolotov.width + 15, Screen.height - frameMolotov.height + 2, 100, 20), par[2]+"");
				GUI.color = Color.white;
				break;
			}

		}
	}
}
