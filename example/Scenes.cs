/*
 * The scenes, built in code: scenes are engine data and are not written, so the host makes each
 * one's objects from the game's own classes, set up as their fields and comments say. Textures,
 * clips and videos are blank placeholders. MainMenu, Video_Campanna, Loading_NivelN and NivelN
 * (N from 1 to 5) are known; the level scenes share one layout and differ in their exit, their kind
 * of enemy and their objectives; Nivel1 adds a landing soldier and Nivel3 a warehouse to burn.
 */
using System;
using Pathfinding;
using UnityEngine;

public static class Scenes
{
	public static void Install() { Engine.sceneBuilder = Builder; }

	/// <summary>
	/// Builder maps a scene name to the method that fills it, and returns null for a name it does
	/// not know; it builds no objects itself.
	/// </summary>
	private static Action Builder(string name)
	{
		if (name == "MainMenu") return MainMenuScene;
		if (name == "Video_Campanna") return VideoScene;
		// Only the prefix is tested here, so every name starting with Loading_Nivel, whatever
		// follows, gets the same LoadingScene.
		if (name.StartsWith("Loading_Nivel")) return LoadingScene;
		// Substring(5) drops the five letters of Nivel and parses the rest: Nivel3 gives n = 3 and
		// a closure that calls LevelScene(3). Nivel alone parses an empty string and fails, Nivel6
		// fails the range, and Nivel03 parses as 3.
		if (name.StartsWith("Nivel") && int.TryParse(name.Substring(5), out int n) && n >= 1 && n <= 5) return () => LevelScene(n);
		return null;
	}

	// Piezas comunes

	private static Texture2D Tex(string name, int width = 800, int height = 600)
	{
		// Every texture is blank and carries only its name and size, 800 by 600 unless given; the
		// name is what tells one placeholder from another.
		return new Texture2D(width, height) { name = name };
	}

	private static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// Obj sets the tag and parent only when given, so with no parent the object sits at the root
	/// of the scene.
	/// </summary>
	private static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Add runs setup right after AddComponent returns, on the new component, and returns it so
	/// callers can chain or keep it.
	/// </summary>
	private static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		return c;
	}

	/// <summary>A screen component on its own child of the menu root, enabled only if it is the
	/// start screen.</summary>
	private static T Screen<T>(Transform root, bool enabled, Action<T> setup) where T : MonoBehaviour
	{
		// Each screen gets its own child of the menu root, named after its type, and enabled is
		// set after setup has run.
		T screen = Add(Obj(typeof(T).Name, root), setup);
		screen.enabled = enabled;
		return screen;
	}

	private static T Button<T>(string name, float x, float y, Scene link = Scene.None, string action = "") where T : Btn, new()
	{
		// Every button is 200 by 40 with (x, y) as its top left corner, so Btn.MouseOver for a
		// button at (300, 200) is true for (350, 220) and false for (350, 245).
		T btn = new T { btnRect = new Rect(x, y, 200, 40), linkScene = link, action = action };
		btn.normalTexture = Tex(name, 200, 40);
		btn.focusTexture = Tex(name + "_focus", 200, 40);
		// Only a BtnDisable has a third texture; a plain Btn skips this.
		if (btn is BtnDisable d) d.disableTexture = Tex(name + "_disable", 200, 40);
		// Going through the Focus setter puts normalTexture into btnTexture; without it btnTexture
		// stays null until the focus first changes. A new BtnDisable is not disabled, so it too
		// shows its normal texture.
		btn.Focus = false;
		return btn;
	}

	private static Btn NewBtn(string name, float x, float y, Scene link = Scene.None, string action = "") { return Button<Btn>(name, x, y, link, action); }

	private static BtnDisable NewBtnDisable(string name, float x, float y, Scene link = Scene.None, string action = "") { return Button<BtnDisable>(name, x, y, link, action); }

	/// <summary>
	/// The MainMenu, Loading and level scenes each make this tagged GameControl object; VideoScene
	/// does not.
	/// </summary>
	private static void GameControlObject() { Add<GameControl>(Obj("GameControl", null, "GameControl")); }

	/// <summary>
	/// The GUITexture is returned so VideoScene can set its texture.
	/// </summary>
	private static GUITexture VideoPlayer() { return Add<GUITexture>(Obj("VideoPlayer", null, "VideoPlayer")); }

	// Escenas

	private static void MainMenuScene()
	{
		GameControlObject();
		VideoPlayer();
		GameObject root = Obj("Menu");
		MainMenu menu = Add<MainMenu>(root);
		Add<AudioSource>(root);
		Transform t = root.transform;
		// Of all the menu screens only principal starts enabled; every other one is made with
		// enabled false.
		menu.principal = Screen<MenuPrincipal>(t, true, s => {
			s.background = Tex("menu_background");
			s.exitBackground = Tex("exit_popup", 400, 200);
			s.aceptar = NewBtn("exit_aceptar", 250, 120, Scene.None, "AceptarExit");
			s.cancelar = NewBtn("exit_cancelar", 250, 170, Scene.None, "CancelarExit");
			// The five buttons stand 50 units apart at x = 300, from y = 200 to 400, leaving 10
			// between one 40-high button and the next. Each either links to a screen or, with
			// Scene.None, names an action.
			s.buttons = new[] {
				NewBtn("nueva_partida", 300, 200, Scene.Perfil), NewBtn("cargar_partida", 300, 250, Scene.Cargar),
				NewBtn("opciones", 300, 300, Scene.Opciones), NewBtn("creditos", 300, 350, Scene.Creditos),
				NewBtn("salir", 300, 400, Scene.None, "Salir") };
		});
		menu.perfil = Screen<MenuPerfil>(t, false, s => {
			s.background = Tex("perfil_background");
			s.perfil1 = Tex("perfil1", 360, 300); s.perfil2 = Tex("perfil2", 360, 300); s.perfil3 = Tex("perfil3", 360, 300);
			s.selectRightUp = Tex("right", 30, 30); s.selectRightDown = Tex("right_down", 30, 30);
			s.selectLeftUp = Tex("left", 30, 30); s.selectLeftDown = Tex("left_down", 30, 30);
			s.backScreen = Scene.Principal;
			s.buttons = new[] { NewBtn("perfil_aceptar", 500, 500, Scene.None, "Aceptar"), NewBtn("perfil_atras", 100, 500, Scene.Principal) };
		});
		menu.ident = Screen<MenuIdent>(t, false, s => {
			s.textFieldStyle = new GUIStyle();
			s.background = Tex("ident_background");
			s.backScreen = Scene.Perfil;
			s.cancelar = NewBtn("ident_cancelar", 100, 500, Scene.Perfil);
			// On this screen and on cargar the confirm button is a BtnDisable, so those are the
			// screens that can disable it.
			s.aceptar = NewBtnDisable("ident_aceptar", 500, 500, Scene.None, "Aceptar");
		});
		menu.cargar = Screen<MenuCargar>(t, false, s => {
			s.pausaBackground = Tex("cargar_background");
			s.selectedTexture = Tex("selected", 570, 20); s.focusTextured = Tex("focus", 570, 20);
			s.arrowUp = Tex("arrow_up", 20, 20); s.arrowUpDown = Tex("arrow_up_down", 20, 20);
			s.arrowDown = Tex("arrow_down", 20, 20); s.arrowDownDown = Tex("arrow_down_down", 20, 20);
			s.backScreen = Scene.Principal;
			s.back = NewBtn("cargar_atras", 100, 500, Scene.Principal);
			s.load = NewBtnDisable("cargar_cargar", 500, 500, Scene.None, "Cargar");
			s.labelStyle1 = new GUIStyle(); s.labelStyleRight = new GUIStyle();
		});
		menu.opciones = Screen<MenuOpciones>(t, false, s => {
			s.pausaBackground = Tex("opciones_background");
			s.backScreen = Scene.Principal;
			s.buttons = new[] { NewBtn("opciones_video", 300, 250, Scene.OpcionesVideo), NewBtn("opciones_controles", 300, 300, Scene.OpcionesControles), NewBtn("opciones_atras", 300, 350, Scene.Principal) };
		});
		menu.video = Screen<MenuVideo>(t, false, s => {
			s.pausaBackground = Tex("video_background");
			s.scrollX = 150; s.scrollY = 300;
			s.backScreen = Scene.Opciones;
			s.back = NewBtn("video_atras", 100, 500, Scene.Opciones);
		});
		menu.controles = Screen<MenuControles>(t, false, s => {
			s.pausaBackground = Tex("controles_background");
			s.movimiento = Tex("movimiento", 512, 317); s.mirar = Tex("mirar", 512, 317); s.atacar = Tex("atacar", 512, 317); s.otros = Tex("otros", 512, 317);
			s.backScreen = Scene.Opciones;
			s.buttons = new[] { NewBtn("movimiento", 20, 200, Scene.None, "Movimiento"), NewBtn("mirar", 20, 250, Scene.None, "Mirar"), NewBtn("atacar", 20, 300, Scene.None, "Atacar"), NewBtn("otros", 20, 350, Scene.None, "Otros"), NewBtn("controles_atras", 20, 500, Scene.Opciones) };
		});
		menu.creditos = Screen<MenuCreditos>(t, false, s => {
			s.background = Tex("creditos_background");
			s.video = new MovieTexture { name = "creditos_video", duration = 30 };
			s.backScreen = Scene.Principal;
			s.back = NewBtn("creditos_atras", 100, 500, Scene.None, "Atras");
		});
	}

	private static void VideoScene()
	{
		GUITexture player = VideoPlayer();
		GameObject go = Obj("Video");
		Add<AudioSource>(go);
		// The videos array is set before player.texture, which takes its first entry, so the
		// player starts on intro1.
		Add<VideoController>(go, v => {
			v.videos = new[] { new MovieTexture { name = "intro1", duration = 2, audioClip = Clip("intro1") }, new MovieTexture { name = "intro2", duration = 2, audioClip = Clip("intro2") } };
			v.nextScene = "Loading_Nivel1";
			player.texture = v.videos[0];
		});
	}

	private static void LoadingScene()
	{
		GameControlObject();
		Add<Cargar>(Obj("Cargar"), c => { c.background = Tex("loading_background"); c.point1 = Tex("point", 9, 9); c.point1a = Tex("point_lit", 9, 9); });
	}

	// Nivel

	private static void LevelScene(int n)
	{
		GameControlObject();
		GameObject levelController = Obj("LevelController", null, "LevelController");
		// LevelController5 goes on the tagged LevelController in every level, whatever n is.
		Add<LevelController5>(levelController);

		// Each level's list follows the indices that its scripts mark: Game_Control_5 the kill (1;
		// 0 and 1 in Nivel4; 2 in Nivel5), Final_Nivel the arrival (0) in Nivel1, Final_Nivel1 the
		// exit (2) in Nivel2, Damage_Fire_3 the warehouse (2) in Nivel3, and Objetive_controller
		// the health kit (0) and ammunition (1) in Nivel5
		string[][] lists = {
			new[] { "Llegar al punto de encuentro", "Abatir a los enemigos", "Recuperar los documentos" },
			new[] { "Recuperar los documentos", "Abatir a los enemigos", "Llegar a la salida" },
			new[] { "Recuperar los documentos", "Abatir a los enemigos", "Incendiar el almacen" },
			new[] { "Abatir a los enemigos", "Asegurar la zona", "Recuperar los documentos" },
			new[] { "Encontrar un botiquin", "Conseguir municion", "Abatir a los enemigos", "Recuperar los documentos" } };
		Panel_Objectivos objetivos = Add<Panel_Objectivos>(Obj("Objetivos"), p => {
			// Builder passes only n from 1 to 5, so n - 1 is always a valid index into lists.
			p.description = lists[n - 1];
			// The three flag arrays match the list's length, 3 in Nivel1 to Nivel4 and 4 in
			// Nivel5. Only visibilidad is filled with true, so every objective shows, while
			// secundario and cumplido stay false.
			p.secundario = new bool[p.description.Length]; p.visibilidad = new bool[p.description.Length]; p.cumplido = new bool[p.description.Length];
			Array.Fill(p.visibilidad, true);
			p.background = Tex("objetivos_background", 400, 200); p.enable = Tex("objetivo_cumplido", 16, 16); p.disable = Tex("objetivo_pendiente", 16, 16);
			p.mySkin = new GUISkin(); p.clip = Clip("objetivo");
		});
		Add<AudioSource>(objetivos.gameObject);

		// Player is built here because its HealthController takes the objectives panel; Nivel3's
		// Warehouse later reads the WeaponList out of it.
		GameObject player = Player(objetivos, n);
		// Nivel1 to Nivel4 lead to the loading scene of the next level, e.g. Nivel4 to
		// Loading_Nivel5; Nivel5 leads back to MainMenu.
		string next = n < 5 ? "Loading_Nivel" + (n + 1) : "MainMenu";

		// cantidad_Enemigos is 1, matching the single enemy made by the Enemy call below, which
		// receives this same g5.
		Game_Control_5 g5 = Add<Game_Control_5>(Obj("Game_Control_5"), g => { g.cantidad_Enemigos = 1; g.levelName = next; g.objetivos = objetivos; });
		// Objetive_controller exists only in Nivel5, whose list holds the health kit and
		// ammunition objectives.
		if (n == 5) Add<Objetive_controller>(Obj("Objetive_controller"), o => { o.objetivos = objetivos; });
		Add<GameControl_1>(Obj("GameControl_1"), g => { g.minutos = 3; g.wash_background = Tex("wash"); g.failed = Tex("mision_fallida"); g.mySkin = new GUISkin(); g.mySkin2 = new GUISkin(); });

		// Salida del nivel, una distinta en cada nivel, y aviso de los límites
		GameObject exit = Obj("Punto_Final");
		// The exit stands 200 units along z, on the opposite side of the origin from the boundary
		// at z = -100.
		exit.transform.position = new Vector3(0, 0, 200);
		Texture2D alert = Tex("faltan_objetivos", 800, 49);
		// Each level adds exactly one of these five exit components to the same object. Only
		// Final_Nivel and Final_Nivel1 get centerObject and the missing-objectives alert, and
		// Change_Level_3 is the only one left without endLevel.
		if (n == 1) Add<Final_Nivel>(exit, f => { f.centerObject = exit.transform; f.radio = 5; f.endLevel = true; f.menssage_Alert = alert; f.levelName = next; f.objetivo = objetivos; });
		if (n == 2) Add<Final_Nivel1>(exit, f => { f.centerObject = exit.transform; f.radio = 5; f.endLevel = true; f.menssage_Alert = alert; f.levelName = next; f.objetivo = objetivos; });
		if (n == 3) Add<Final_Nivel2>(exit, f => { f.radio = 5; f.endLevel = true; f.levelName = next; f.objetivo = objetivos; });
		if (n == 4) Add<Paso_Nivel_Intermedio>(exit, f => { f.radio = 5; f.endLevel = true; f.levelName = next; f.objetivos = objetivos; f.cantObjeChek = 1; });
		if (n == 5) Add<Change_Level_3>(exit, f => { f.radio = 5; f.levelName = next; f.objetivo = objetivos; });
		Transform boundary = Obj("Limite").transform;
		boundary.position = new Vector3(0, 0, -100);
		Add<MensajeAviso>(boundary.gameObject, m => {
			// m.nivel holds this scene's own name, e.g. Nivel2.
			m.centerObject = boundary; m.radio = 30; m.nivel = "Nivel" + n; m.menssage_Alert = Tex("volver_a_la_zona");
			m.mision_Failed1 = Tex("mision_fallida1"); m.mision_Failed2 = Tex("mision_fallida2"); m.mision_Failed3 = Tex("mision_fallida3");
		});
		// The boundary's trigger box is 10 by 4 by 10, smaller than the radius of 30 given to
		// MensajeAviso.
		Add<BoxCollider>(boundary.gameObject, b => { b.isTrigger = true; b.size = new Vector3(10, 4, 10); });

		// Recogibles
		Pickup("Springfield_pickup", PickupObject.Type.weapon, 0, 10, new Vector3(10, 0, 0));
		Pickup("Thompson_pickup", PickupObject.Type.weapon, 3, 30, new Vector3(20, 0, 0));
		Pickup("Colt45_municion", PickupObject.Type.ammo, 1, 8, new Vector3(30, 0, 0));
		Pickup("Botiquin", PickupObject.Type.health, 0, 50, new Vector3(40, 0, 0));
		// Each list holds this string, so IndexOf never returns -1: 2 in Nivel1 and Nivel4, 0 in
		// Nivel2 and Nivel3, 3 in Nivel5.
		int documentos = Array.IndexOf(objetivos.description, "Recuperar los documentos");
		// The pickup's id is the zero-based index while the radar's numeroObjetivo is one-based,
		// so in Nivel2 they are 0 and 1.
		Add<Objetivos_Radar>(Pickup("Documentos", PickupObject.Type.objective, documentos, 0, new Vector3(50, 0, 0)), r => { r.numeroObjetivo = documentos + 1; r.objetivos = objetivos; });
		Pickup("Granada_pickup", PickupObject.Type.weapon, 4, 3, new Vector3(60, 0, 0));

		// Enemigos
		GameObject enemyControl = Obj("EnemyControl", null, "EnemyControl");
		Add<EnemyControl>(enemyControl);
		GameObject zona = Obj("Zona_Vision", null);
		zona.transform.position = new Vector3(-40, 0, 0);
		// The Zona_Vision trigger at x = -40 is 10 by 4 by 10, the same size as the boundary's
		// box.
		Add<BoxCollider>(zona, b => { b.isTrigger = true; b.size = new Vector3(10, 4, 10); });
		Add<CheckPlayerCollision>(zona);
		Enemy(n, g5, new Vector3(0, 0, 80));

		// Aliado
		GameObject ally = Obj("Aliado", null, "Ally");
		ally.transform.position = new Vector3(-5, 0, 0);
		Add<CharacterController>(ally);
		Add<Animation>(Obj("Modelo", ally.transform));
		Add<BlobShadowController>(Obj("Sombra", ally.transform));
		Add<AnimationController>(ally);
		Add<AiLocomotion>(ally);
		Add<Ally_healthController>(ally, a => a.failed = Tex("aliado_caido"));
		Add<Ally>(ally);
		Add<UpAlly>(ally, u => {
			// Waypoint0 stands at the ally's own starting position, and the route runs 10 units at
			// a time along z up to z = 20.
			u.waypoints = new[] { Point("Waypoint0", new Vector3(-5, 0, 0)), Point("Waypoint1", new Vector3(-5, 0, 10)), Point("Waypoint2", new Vector3(-5, 0, 20)) };
			u.consecutiveWaypoints = new[] { 1 };
			u.tags = new[] { "Enemy" };
		});

		if (n == 1) Landing();
		// The WeaponList is on the Weapons holder, a grandchild of the player under its camera, so
		// GetComponentInChildren has to search below the direct children.
		if (n == 3) Warehouse(objetivos, player.GetComponentInChildren<WeaponList>());

		GameObject ambiente = Obj("Ambiente", null, "Parche");
		// The clip is set before Play inside setup, so the ambient sound starts as the scene is
		// built.
		Add<AudioSource>(ambiente, a => { a.clip = Clip("ambiente"); a.Play(); });
		Add<Stop_Sound>(ambiente);
		Add<Parche>(Obj("Parche"));
		Add<ShowFPS>(Obj("ShowFPS"));
		// The pause menu is built last, after all the objects of the level.
		PauseMenu();
	}

	/// <summary>A soldier runs up the beach, takes cover halfway and crouches at the end.</summary>
	private static void Landing()
	{
		GameObject soldier = Obj("Soldado_desembarco");
		// The soldier starts at z = -20, 10 units short of the first beach waypoint.
		soldier.transform.position = new Vector3(5, 0, -20);
		Add<CharacterController>(soldier);
		Add<Animation>(Obj("Modelo", soldier.transform));
		Add<Desembarco>(soldier, d => {
			d.waypoints = new[] { Point("Playa0", new Vector3(5, 0, -10)), Point("Playa1", new Vector3(5, 0, 0)), Point("Playa2", new Vector3(5, 0, 10)) };
			// changeAnimPoint goes entry for entry with waypoints, so all three arrays have three
			// items; the empty strings at Playa0 and Playa2 set no animation there.
			d.changeAnimPoint = new[] { "", "agacharse", "" };
			d.finalAnimation = "agacharse";
		});
	}

	/// <summary>Nivel3: the warehouse burns when shot, which completes objective 2; the door opens
	/// at the first objective done; and the molotov must be kept until the warehouse burns.</summary>
	private static void Warehouse(Panel_Objectivos objetivos, WeaponList weapons)
	{
		// The burnt replacement is built and made a prefab before the warehouse, because
		// Damage_Fire_3 takes its Rigidbody.
		GameObject burnt = Obj("Almacen_quemado");
		Rigidbody burntBody = Add<Rigidbody>(burnt);
		Engine.MakePrefab(burnt);
		GameObject almacen = Obj("Almacen");
		almacen.transform.position = new Vector3(0, 1, 30);
		Add<BoxCollider>(almacen, b => b.size = new Vector3(2, 2, 2));
		// Objetivo_Number 2 is the index of Incendiar el almacen in Nivel3's list.
		Add<Damage_Fire_3>(almacen, d => { d.deadReplacement = burntBody; d.Objetivo_Number = 2; d.objetivos = objetivos; });
		GameObject puerta = Obj("Puerta");
		puerta.transform.position = new Vector3(0, 0, 35);
		Add<Animation>(Obj("Modelo", puerta.transform));
		Add<Puerta>(puerta, p => { p.cantObj = 1; p.objetivos = objetivos; });
		Add<CheckMolotov>(Obj("CheckMolotov"), c => { c.failedTexture = Tex("mision_fallida_molotov"); c.weapons = weapons; c.objetivos = objetivos; });
	}

	/// <summary>
	/// Point makes every WayPoint used here: the ally's route, the beach, and the enemy's start and
	/// patrol.
	/// </summary>
	private static GameObject Point(string name, Vector3 position)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		Add<WayPoint>(go);
		return go;
	}

	/// <summary>
	/// Each pickup is a 2 by 2 by 2 trigger whose message texture and description are named after
	/// it. The object is returned so a caller can add more to it, as the documents' radar does.
	/// </summary>
	private static GameObject Pickup(string name, PickupObject.Type type, int id, int amount, Vector3 position)
	{
		GameObject go = Obj(name);
		go.transform.position = position;
		Add<BoxCollider>(go, b => { b.isTrigger = true; b.size = new Vector3(2, 2, 2); });
		Add<PickupObject>(go, p => { p.myType = type; p.id = id; p.amount = amount; p.message = Tex(name + "_mensaje", 200, 40); p.description = name; });
		return go;
	}

	/// <summary>Each level holds a different kind of enemy: StaticEnemy, StaticEnemyKnee,
	/// StaticEnemyOfficial, StaticEnemyStand, then EnemyCal30 with its machine gun.</summary>
	private static void Enemy(int n, Game_Control_5 g5, Vector3 position)
	{
		GameObject enemy = Obj("Enemigo", null, "Enemy");
		enemy.transform.position = position;
		// A turn of 180 degrees about y points the enemy's forward along -z, from z = 80 back
		// toward the origin.
		enemy.transform.eulerAngles = new Vector3(0, 180, 0);
		Add<CharacterController>(enemy);
		Add<AudioSource>(enemy);
		Add<Animation>(Obj("Modelo", enemy.transform));
		Add<BlobShadowController>(Obj("Sombra", enemy.transform));
		Add<AiLocomotion>(enemy);
		// Only Nivel5 gets the MachineGun; every other level arms its enemy with a
		// SpringfieldEnemy. The gun object is named after the same choice.
		Transform gun = Obj(n == 5 ? "MachineGun" : "SpringfieldEnemy", enemy.transform).transform;
		gun.localPosition = new Vector3(0, 1, 1);
		Add<AudioSource>(gun.gameObject);
		Renderer muzzle = Add<Renderer>(Obj("Muzzle", gun));
		if (n == 5) Add<MachineGun>(gun.gameObject, m => m.muzzleFlash = muzzle);
		else Add<SpringfieldEnemy>(gun.gameObject, s => s.muzzleFlash = muzzle);
		// The start point sits at the enemy's own position.
		GameObject start = Point("Enemigo_inicio", position);
		string[] tags = { "Player", "Ally" };
		string[] die = { "morir" };
		// Exactly one enemy component is added for each n. EnemyCal30 in Nivel5 gets no StartPoint
		// and no target tags.
		if (n == 1) Add<StaticEnemy>(enemy, s => {
			s.slashMelee = Clip("slash"); s.hitMelee = Clip("hit"); s.shoot = Clip("enemy_shot"); s.reload = Clip("enemy_reload");
			s.StartPoint = start;
			// The patrol runs between the start position and a point 5 units along x.
			s.patrolPoints = new[] { Point("Patrulla0", position), Point("Patrulla1", position + new Vector3(5, 0, 0)) };
			s.tags = tags; s.g5 = g5; s.correr = "correr"; s.caminar = "caminar";
		});
		if (n == 2) Add<StaticEnemyKnee>(enemy, s => { s.shoot = Clip("enemy_shot"); s.reload = Clip("enemy_reload"); s.StartPoint = start; s.tags = tags; s.animsDie = die; s.g5 = g5; });
		if (n == 3) Add<StaticEnemyOfficial>(enemy, s => { s.shoot = Clip("enemy_shot"); s.reload = Clip("enemy_reload"); s.StartPoint = start; s.tags = tags; s.animsDie = die; s.g5 = g5; });
		if (n == 4) Add<StaticEnemyStand>(enemy, s => { s.slashMelee = Clip("slash"); s.hitMelee = Clip("hit"); s.shoot = Clip("enemy_shot"); s.reload = Clip("enemy_reload"); s.StartPoint = start; s.tags = tags; s.g5 = g5; });
		if (n == 5) Add<EnemyCal30>(enemy, s => { s.slashMelee = Clip("slash"); s.hitMelee = Clip("hit"); s.shoot = Clip("enemy_shot"); s.g5 = g5; });
	}

	/// <summary>Past Nivel1 the Springfield has no spare rounds, so that ammunition is an objective.</summary>
	private static GameObject Player(Panel_Objectivos objetivos, int n)
	{
		// Program.Frame finds this object by its Player tag and prints its HealthController's
		// health and its position in every frame header.
		GameObject player = Obj("Player", null, "Player");
		Add<CharacterController>(player);
		Add<FPSInputController>(player);
		// Turning is split: the body's MouseLook turns on MouseX, and the camera's, below, on
		// MouseY.
		Add<MouseLook>(player, m => m.axes = MouseLook.RotationAxes.MouseX);
		Add<EnergyController>(player);
		Add<AudioSource>(player);
		// footAudioSource is found with GetComponent, so the AudioSource must already be added, as
		// it is one line above.
		Add<SoundEffectController>(player, s => { s.footAudioSource = player.GetComponent<AudioSource>(); s.footsteps = new[] { Clip("paso1"), Clip("paso2") }; s.land = Clip("aterrizaje"); });

		GameObject cam = Obj("Main Camera", player.transform, "MainCamera");
		cam.transform.localPosition = new Vector3(0, 1.6f, 0);
		Add<Camera>(cam);
		Add<MouseLook>(cam, m => m.axes = MouseLook.RotationAxes.MouseY);
		Add<CameraFade>(cam, f => f.fadeTexture = Tex("fundido"));
		Add<Camera>(Obj("Hud Camera", cam.transform));

		GameObject holder = Obj("Weapons", cam.transform);
		Add<AudioSource>(holder);
		// Each weapon's id equals its index in this array. The Springfield gets 10 bullets in
		// Nivel1 and 5 in every later level.
		Weapon[] list = {
			Weapon<Springfield>(holder, 0, "Principal", false, w => { w.muzzleFlash = Muzzle(w); w.totalBullets = n == 1 ? 10 : 5; }),
			Weapon<Colt45>(holder, 1, "Secondary", true, w => w.muzzleFlashColt = Muzzle(w)),
			Weapon<Carabine>(holder, 2, "Principal", true, w => w.muzzleFlashCarabine = Muzzle(w)),
			Weapon<Thompson>(holder, 3, "Principal", true, w => w.muzzleFlashThompson = Muzzle(w)),
			Weapon<GrenadeLob>(holder, 4, "Complementary", false, w => { w._projectile = Projectile("Granada"); w._totalGrenade = 3; }),
			Weapon<CoctelMolotov>(holder, 5, "Complementary", false, w => { w._projectile = Projectile("Molotov"); w._totalMolotov = 3; w._flame = Obj("Llama", w.transform); }) };
		// The three equipped weapons are those at indices 0, 1 and 5, the same positions that
		// pos_p, pos_s and pos_c hold next: one Principal, one Secondary and one Complementary.
		list[0].equiped = list[1].equiped = list[5].equiped = true;
		Add<WeaponList>(holder, w => { w.list = list; w.pos_p = 0; w.pos_s = 1; w.pos_c = 5; });
		Add<PlayerWeapons>(holder, p => {
			p.frameSpringfield = Tex("marco_springfield", 120, 60); p.ammoSpringfield = Tex("bala_springfield", 10, 4); p.zoomSpringfield = Tex("mira_springfield");
			p.frameColt45 = Tex("marco_colt45", 120, 60); p.ammoColt45 = Tex("bala_colt45", 10, 4);
			p.frameCarabine = Tex("marco_carabina", 120, 60); p.ammoCarabine = Tex("bala_carabina", 10, 4);
			p.frameThompson = Tex("marco_thompson", 120, 60); p.ammoThompson = Tex("bala_thompson", 10, 4);
			p.frameGrenade = Tex("marco_granada", 120, 60); p.frameMolotov = Tex("marco_molotov", 120, 60);
			p.crosshairTexture = Tex("mira", 32, 32);
		});

		GameObject dead = Obj("DeadCamera", player.transform);
		Add<Camera>(dead);
		Add<BlurEffect>(dead);
		Add<DeadCamera>(dead, d => { d.failedTextures = new Texture[] { Tex("mision_fallida1"), Tex("mision_fallida2") }; d.damage = Tex("dano"); });
		// The dead camera is switched off only after its components are added, and
		// HealthController keeps it in deadCamera.
		dead.active = false;

		// HealthController is added last, once the dead camera exists; health starts at 60, which
		// is what the first frame header shows.
		Add<HealthController>(player, h => { h.deadCamera = dead; h.objetivos = objetivos; h.health = 60; });
		return player;
	}

	private static T Weapon<T>(GameObject holder, int id, string category, bool ammoClip, Action<T> setup) where T : Weapon
	{
		// Each weapon object is named after its type, e.g. Springfield, and sits 0.5 units ahead
		// of the holder.
		GameObject go = Obj(typeof(T).Name, holder.transform);
		go.transform.localPosition = new Vector3(0, 0, 0.5f);
		Add<AudioSource>(go);
		Add<Animation>(Obj("Modelo", go.transform));
		return Add<T>(go, w => {
			w.id = id; w.category = category; w.ammoClip = ammoClip;
			// Shot clip names come from the type name, e.g. Thompson_disparo1 and
			// Thompson_disparo2.
			w.shoot = new[] { Clip(typeof(T).Name + "_disparo1"), Clip(typeof(T).Name + "_disparo2") };
			w.reload = Clip("recarga"); w.reload1 = Clip("recarga1"); w.reload2 = Clip("recarga2"); w.reload3 = Clip("recarga3"); w.dryShoot = Clip("sin_balas");
			// setup runs after the shared fields are set, so it can still override any of them.
			setup(w);
		});
	}

	private static Renderer Muzzle(Component weapon) { return Add<Renderer>(Obj("Muzzle", weapon.transform)); }

	private static Rigidbody Projectile(string name)
	{
		GameObject go = Obj(name);
		Add<BoxCollider>(go, b => b.size = new Vector3(0.2f, 0.2f, 0.2f));
		Rigidbody body = Add<Rigidbody>(go);
		// The impact clip is named after the projectile, e.g. Granada_impacto.
		Add<DetachChildrenAndDestroy>(go, d => d.impact = new[] { Clip(name + "_impacto") });
		// Like the burnt warehouse, the projectile is made a prefab and only its Rigidbody is
		// handed to the weapon.
		Engine.MakePrefab(go);
		return body;
	}

	private static void PauseMenu()
	{
		GameObject root = Obj("PauseMenu");
		Add<AudioSource>(root);
		PauseMainMenu menu = Add<PauseMainMenu>(root, m => m.cursor = Tex("cursor", 32, 32));
		Transform t = root.transform;
		// Unlike the main menu, every pause screen starts disabled, the principal one included.
		menu.pausePrinc = Screen<PauseMenuPrinc>(t, false, s => {
			s.pausaBackground = Tex("pausa_background"); s.exitBackground = Tex("pausa_salir", 400, 200);
			s.aceptar = NewBtn("pausa_aceptar", 250, 120, Scene.None, "AceptarExit"); s.cancelar = NewBtn("pausa_cancelar", 250, 170, Scene.None, "CancelarExit");
			s.buttons = new[] {
				NewBtn("continuar", 300, 150, Scene.None, "Continuar"), NewBtn("guardar", 300, 200, Scene.PauseGuardar), NewBtn("cargar", 300, 250, Scene.PauseCargar),
				NewBtn("opciones", 300, 300, Scene.PauseOpciones), NewBtn("reiniciar", 300, 350, Scene.None, "Reiniciar"), NewBtn("salir", 300, 400, Scene.None, "Salir") };
		});
		menu.pauseGuardar = Screen<PauseMenuGuardar>(t, false, s => {
			s.pausaBackground = Tex("guardar_background"); s.selectedTexture = Tex("selected", 570, 20); s.focusTextured = Tex("focus", 570, 20);
			s.arrowUp = Tex("arrow_up", 20, 20); s.arrowUpDown = Tex("arrow_up_down", 20, 20); s.arrowDown = Tex("arrow_down", 20, 20); s.arrowDownDown = Tex("arrow_down_down", 20, 20);
			s.backScreen = Scene.PausePrincipal;
			s.newSave = NewBtn("nueva", 100, 500, Scene.PauseGuardarNueva); s.back = NewBtn("guardar_atras", 550, 500, Scene.PausePrincipal);
			s.deleteSave = NewBtnDisable("eliminar", 325, 500, Scene.None, "Eliminar");
			s.labelStyle1 = new GUIStyle(); s.labelStyleRight = new GUIStyle();
		});
		menu.pauseNueva = Screen<PausaMenuGuardarNueva>(t, false, s => {
			s.pausaBackground = Tex("nueva_background"); s.backScreen = Scene.PauseGuardar; s.textFieldStyle = new GUIStyle();
			// The guard button is the only one in these menus with both a link, PauseGuardar, and
			// an action, Guardar.
			s.cancelar = NewBtn("nueva_cancelar", 100, 500, Scene.PauseGuardar); s.guardar = NewBtnDisable("nueva_guardar", 500, 500, Scene.PauseGuardar, "Guardar");
		});
		menu.pauseCargar = Screen<PauseMenuCargar>(t, false, s => {
			s.pausaBackground = Tex("cargar_background"); s.selectedTexture = Tex("selected", 570, 20); s.focusTextured = Tex("focus", 570, 20);
			s.arrowUp = Tex("arrow_up", 20, 20); s.arrowUpDown = Tex("arrow_up_down", 20, 20); s.arrowDown = Tex("arrow_down", 20, 20); s.arrowDownDown = Tex("arrow_down_down", 20, 20);
			s.backScreen = Scene.PausePrincipal;
			s.back = NewBtn("cargar_atras", 100, 500, Scene.PausePrincipal); s.load = NewBtnDisable("cargar_cargar", 500, 500, Scene.None, "Cargar");
			s.labelStyle1 = new GUIStyle(); s.labelStyleRight = new GUIStyle();
		});
		menu.pauseOpciones = Screen<PauseMenuOpciones>(t, false, s => {
			s.pausaBackground = Tex("opciones_background"); s.backScreen = Scene.PausePrincipal;
			s.buttons = new[] { NewBtn("audio", 300, 200, Scene.PauseAudio), NewBtn("video", 300, 250, Scene.PauseVideo), NewBtn("controles", 300, 300, Scene.PauseControles), NewBtn("opciones_atras", 300, 350, Scene.PausePrincipal) };
		});
		menu.pauseAudio = Screen<PauseMenuAudio>(t, false, s => { s.pausaBackground = Tex("audio_background"); s.scrollX = 150; s.scrollY = 300; s.backScreen = Scene.PauseOpciones; s.back = NewBtn("audio_atras", 100, 500, Scene.PauseOpciones); });
		menu.pauseVideo = Screen<PauseMenuVideo>(t, false, s => { s.pausaBackground = Tex("video_background"); s.scrollX = 150; s.scrollY = 300; s.backScreen = Scene.PauseOpciones; s.back = NewBtn("video_atras", 100, 500, Scene.PauseOpciones); });
		menu.pauseControles = Screen<PauseMenuControles>(t, false, s => {
			s.pausaBackground = Tex("controles_background");
			s.movimiento = Tex("movimiento", 512, 317); s.mirar = Tex("mirar", 512, 317); s.atacar = Tex("atacar", 512, 317); s.otros = Tex("otros", 512, 317);
			s.backScreen = Scene.PauseOpciones;
			s.buttons = new[] { NewBtn("movimiento", 20, 200, Scene.None, "Movimiento"), NewBtn("mirar", 20, 250, Scene.None, "Mirar"), NewBtn("atacar", 20, 300, Scene.None, "Atacar"), NewBtn("otros", 20, 350, Scene.None, "Otros"), NewBtn("controles_atras", 20, 500, Scene.PauseOpciones) };
		});
	}
}
