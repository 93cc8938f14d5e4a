/*
 * Stand-in for the host engine's player loop, which the real engine hides: it is not part of the
 * engine's API but the plain, deterministic loop that the game's code needs to run under dotnet.
 * A host (the example, a test) sets sceneBuilder, loads a first level and calls Step once per
 * frame: Start once (again before LateUpdate and OnGUI for what the frame activated or created),
 * Update, coroutines, LateUpdate, trigger checks, OnGUI once per queued GUI event plus a repaint,
 * then any level load that the game asked for (a background load once its time has passed). What
 * the repaint draws is kept in screen and what is logged in messages. Time, Application, Screen,
 * Debug and QualitySettings are here too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of game time per frame at timeScale 1.</summary>
		public const float frameStep = 0.02f;

		/// <summary>Seconds of game time that a background level load takes.</summary>
		public const float loadTime = 2f;

		/// <summary>Given a level name, returns the code that builds that level's objects, or null
		/// when the host has no such level.</summary>
		public static Func<string, Action> sceneBuilder;

		/// <summary>What the last repaint drew, one line a texture, label, field or button.</summary>
		public static readonly List<string> screen = new List<string>();

		/// <summary>Lines logged since the host last cleared the list.</summary>
		public static readonly List<string> messages = new List<string>();

		public static bool quitRequested;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Event> events = new List<Event>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static readonly List<string> levels = new List<string>();
		private static bool building;
		private static string pendingLevel;
		private static AsyncOperation pendingAsync;

		/// <summary>Empties the world and puts every engine setting back to its start value.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			events.Clear();
			coroutines.Clear();
			touching.Clear();
			screen.Clear();
			messages.Clear();
			quitRequested = false;
			pendingLevel = null;
			pendingAsync = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Random.seed = 0;
			Screen.showCursor = true;
			AudioListener.volume = 1f;
			QualitySettings.currentLevel = QualityLevel.Simple;
			Application.loadedLevelName = string.Empty;
		}

		/// <summary>Loads a level at once; the host uses it for the first level.</summary>
		public static void LoadLevel(string name) { DoLoad(name); }

		public static void Step()
		{
			Time.Advance();
			StartNew();
			Phase("Update");
			ResumeCoroutines();
			FlushDestroy();
			StartNew();
			Phase("LateUpdate");
			CheckTriggers();
			FlushDestroy();
			StartNew();
			DrawGUI();
			FlushDestroy();
			Input.EndFrame();
			if (pendingAsync != null && Time.frameCount >= pendingAsync.doneFrame)
			{
				AsyncOperation op = pendingAsync;
				pendingAsync = null;
				DoLoad(op.level);
				op.isDone = true;
			}
			if (pendingLevel != null) DoLoad(pendingLevel);
		}

		/// <summary>Runs Start on the behaviours not yet started: at the top of the frame, and for
		/// those activated or created during the frame, before LateUpdate and OnGUI.</summary>
		private static void StartNew()
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started || !b.enabled) continue;
				b.started = true;
				object result = Call(b, "Start", null, false);
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		internal static AsyncOperation RequestLevelAsync(string name)
		{
			pendingAsync = new AsyncOperation { level = name, doneFrame = Time.frameCount + (int)(loadTime / frameStep) };
			return pendingAsync;
		}

		private static void DoLoad(string name)
		{
			pendingLevel = null;
			Action build = sceneBuilder == null ? null : sceneBuilder(name);
			if (build == null)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded");
				return;
			}
			foreach (GameObject go in objects.ToList())
			{
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			Application.loadedLevelName = name;
			if (!levels.Contains(name)) levels.Add(name);
			Time.LevelLoaded();
			GUI.Reset();
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject go in objects.ToList())
			{
				if (go.active && !go.destroyed) foreach (Component c in go.components.ToList()) Wake(c);
			}
			foreach (GameObject go in ActiveObjects()) Send(go, "OnLevelWasLoaded", levels.IndexOf(name), true, SendMessageOptions.DontRequireReceiver);
			FlushDestroy();
		}

		internal static IEnumerable<GameObject> ActiveObjects() { return objects.Where(g => g.active && !g.destroyed).ToList(); }

		private static List<MonoBehaviour> Behaviours()
		{
			return ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.awoken).ToList();
		}

		private static void Phase(string method)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.enabled && b.started && !b.destroyed && b.gameObject.active) Call(b, method, null, false);
			}
			FlushDestroy();
		}

		private static void DrawGUI()
		{
			screen.Clear();
			List<Event> queue = events.ToList();
			events.Clear();
			queue.Add(new Event { type = EventType.Repaint, mousePosition = Input.GuiMousePosition });
			foreach (Event e in queue)
			{
				Event.current = e;
				foreach (MonoBehaviour b in Behaviours().Where(b => b.enabled && FindMethod(b.GetType(), "OnGUI") != null))
				{
					if (!b.enabled || b.destroyed || !b.gameObject.active) continue;
					GUI.BeginOnGUI();
					Call(b, "OnGUI", null, false);
				}
			}
			foreach (GameObject go in ActiveObjects())
			{
				foreach (Component c in go.components)
				{
					if (c is GUITexture gt && gt.enabled && gt.texture != null) screen.Add("video " + gt.texture.name);
					if (c is GUIText text && text.enabled) screen.Add("text \"" + text.text + "\"");
				}
			}
		}

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		/// <summary>Takes an object out of the world so that it only serves as a prefab for
		/// Instantiate: it is never updated, found or unloaded.</summary>
		public static void MakePrefab(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) MakePrefab(child.gameObject);
		}

		internal static void ComponentAdded(Component c)
		{
			if (!building && c.gameObject.inScene && c.gameObject.active) Wake(c);
		}

		private static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake", null, false);
			if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable", null, false);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (building || !go.inScene) return;
			foreach (Component c in go.components.ToList())
			{
				if (go.active)
				{
					if (!c.awoken) Wake(c);
					else if (c is Behaviour b && b.enabled) Call(c, "OnEnable", null, false);
				}
				else if (c.awoken && c is Behaviour b && b.enabled)
				{
					Call(c, "OnDisable", null, false);
					if (c is MonoBehaviour m) StopCoroutines(m, null);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (building || !b.gameObject.inScene || !b.gameObject.active || !b.awoken) return;
			Call(b, b.enabled ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyNow(c);
				go.destroyed = true;
				go.transform.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.active) Call(c, "OnDisable", null, false);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour m) StopCoroutines(m, null);
			}
		}

		private static void FlushDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				List<Object> batch = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>())
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					}
				}
			}
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (!building)
			{
				foreach (GameObject go in map.Values.OfType<GameObject>().Where(g => g.active)) foreach (Component c in go.components.ToList()) Wake(c);
			}
			return map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		// Messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>Calls a lifecycle method; an exception is logged and the frame goes on, as in the
		/// engine.</summary>
		private static object Call(Component c, string method, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(c.GetType(), method);
			if (m == null) return null;
			try { return Invoke(c, m, value, hasValue); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + c.GetType().Name + "." + method + ")"); return null; }
		}

		private static object Invoke(Component c, MethodInfo m, object value, bool hasValue)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object arg = hasValue ? value : null;
				if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
				if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				args = new[] { arg };
			}
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		private static bool Deliver(GameObject go, string method, object value, bool hasValue)
		{
			bool received = false;
			if (Object.IsNull(go) || !go.active) return false;
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = FindMethod(b.GetType(), method);
				if (m == null || b.destroyed) continue;
				received = true;
				Invoke(b, m, value, hasValue);
			}
			return received;
		}

		internal static void Send(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (!Deliver(go, method, value, hasValue) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + method + " has no receiver!");
			}
		}

		internal static void SendUpwards(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = go.transform; t != null; t = t.parent) received |= Deliver(t.gameObject, method, value, hasValue);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			Advance(co);
			if (!co.finished) coroutines.Add(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.finished = true; return; }
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + co.owner.GetType().Name + " coroutine)");
				co.finished = true;
				return;
			}
			object y = co.routine.Current;
			co.waitingFor = y is WaitForSeconds ? null : y;
			co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : float.MinValue;
			co.yieldFrame = Time.frameCount;
		}

		/// <summary>A routine resumes in a later frame than the one it yielded in: after a plain
		/// yield, once the game time has passed a WaitForSeconds, or once what it waits on is done.</summary>
		private static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.finished || co.owner.destroyed || !co.owner.gameObject.active)
				{
					coroutines.Remove(co);
					continue;
				}
				if (co.yieldFrame >= Time.frameCount || Time.time < co.resumeAt) continue;
				if (co.waitingFor is AsyncOperation op && !op.isDone) continue;
				if (co.waitingFor is Coroutine inner && !inner.finished) continue;
				Advance(co);
				if (co.finished) coroutines.Remove(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && (name == null || c.methodName == name))) co.finished = true;
		}

		// Triggers

		/// <summary>A character controller or rigidbody collider that starts or stops overlapping a
		/// trigger sends OnTriggerEnter or OnTriggerExit, with the other collider, to both objects.</summary>
		private static void CheckTriggers()
		{
			List<Collider> colliders = ActiveObjects().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
			List<Collider> triggers = colliders.Where(c => c.isTrigger).ToList();
			touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
			foreach (Collider mover in colliders.Where(c => !c.isTrigger && (c is CharacterController || c.GetComponent<Rigidbody>() != null)))
			{
				foreach (Collider trigger in triggers.Where(t => t.gameObject != mover.gameObject))
				{
					bool overlap = mover.Overlaps(trigger);
					bool was = touching.Contains((mover, trigger));
					if (overlap == was) continue;
					if (overlap) touching.Add((mover, trigger)); else touching.Remove((mover, trigger));
					string message = overlap ? "OnTriggerEnter" : "OnTriggerExit";
					try
					{
						Send(trigger.gameObject, message, mover, true, SendMessageOptions.DontRequireReceiver);
						Send(mover.gameObject, message, trigger, true, SendMessageOptions.DontRequireReceiver);
					}
					catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + message + ")"); }
				}
			}
		}
	}

	public class AsyncOperation
	{
		internal string level;
		internal int doneFrame;
		public bool isDone;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = 0;
			frameCount = 0;
		}

		internal static void Advance()
		{
			frameCount++;
			deltaTime = Engine.frameStep * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += Engine.frameStep;
		}

		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>The level is loaded by the host at the end of the current frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }

		/// <summary>The level loads in the background while the current one runs: it is loaded at
		/// the end of the frame that ends loadTime after the call; isDone is then true.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevelAsync(name); }

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
		public static bool showCursor = true;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.messages.Add("log: " + message); }
		public static void LogError(object message) { Engine.messages.Add("error: " + message); }

		/// <summary>Editor-only gizmo line: there is no editor view, so nothing is drawn.</summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Simple;
	}
}
