// The host's side of the engine stand-in: what the engine's player and editor would do, and not
// engine API. The example and the tests use it in the engine's place: scene builders by name,
// prefabs, stepping frames, input, what GUI drew, and starting afresh. The hosting web page is
// WebPage below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Drawn
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Style;
		public float Alpha;
		// The drawing script's GUI.depth at the end of its OnGUI; lower draws on top.
		public int Depth;

		public override string ToString()
		{
			return Kind + " \"" + Text + "\"" + (string.IsNullOrEmpty(Style) ? "" : " style " + Style) + " at " + Rect + (Alpha < 1 ? " alpha " + Alpha.ToString("F2") : "");
		}
	}

	public static class Host
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Component> toAwake = new List<Component>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, double>> toDestroy = new List<KeyValuePair<Object, double>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static string pendingLevel;
		static HashSet<string> buttonsNext = new HashSet<string>(), keysNext = new HashSet<string>();
		static Vector2? clickNext;
		internal static HashSet<string> buttons = new HashSet<string>(), keys = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector2? click;
		internal static List<Drawn> drawing = new List<Drawn>();
		internal static double time, realtime;
		internal static float deltaTime;

		// Seconds of one frame, unscaled.
		public static float DeltaTime = 0.02f;
		// The page's folder: relative WWW urls are read from it.
		public static string PageFolder = ".";
		// How long any download takes, and how long a placeholder film plays.
		public static float DownloadSeconds = 0.5f;
		public static float FilmSeconds = 5f;
		public static bool Echo = true;
		public static long Frame;
		public static string LoadedLevel = "";
		public static List<Drawn> Drawn = new List<Drawn>();
		public static List<string> Errors = new List<string>();
		public static List<string> Sounds = new List<string>();
		public static List<string> Downloads = new List<string>();

		// Starts afresh: no objects, time 0, no input, a blank page.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear(); toAwake.Clear(); coroutines.Clear(); toDestroy.Clear(); scenes.Clear();
			pendingLevel = null; buttonsNext.Clear(); keysNext.Clear(); buttons.Clear(); keys.Clear(); axes.Clear();
			clickNext = null; click = null; drawing.Clear(); Drawn.Clear(); Errors.Clear(); Sounds.Clear(); Downloads.Clear();
			time = 0; realtime = 0; deltaTime = 0; Frame = 0; LoadedLevel = "";
			DeltaTime = 0.02f; DownloadSeconds = 0.5f; FilmSeconds = 5;
			Time.timeScale = 1; AudioListener.volume = 1; Screen.width = 1280; Screen.height = 720; Screen.fullScreen = false;
			Application.platform = RuntimePlatform.WindowsWebPlayer;
			Random.seed = 1;
			WebPage.Reset();
			Physics.Reset();
		}

		public static void AddScene(string name, Action builder) { scenes[name] = builder; }

		// Loads a scene at once; Application.LoadLevel does it at the end of the frame.
		public static void LoadLevel(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			LoadedLevel = name;
			builder();
			Awaken();
		}

		// A GameObject kept outside the scene: no messages, not found; only its copies live.
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void PressButton(string name) { buttonsNext.Add(name); }
		public static void PressKey(string name) { keysNext.Add(name); }
		// A click at a screen point, taken by the next frame's GUI.
		public static void Click(float x, float y) { clickNext = new Vector2(x, y); }

		// Clicks the button that the last frame drew with this text (or style name); false if none.
		public static bool Click(string text)
		{
			Drawn found = Drawn.Find(d => d.Kind == "Button" && d.Text == text) ?? Drawn.Find(d => d.Kind == "Button" && d.Style == text);
			if (found == null) return false;
			Click(found.Rect.x + found.Rect.width / 2, found.Rect.y + found.Rect.height / 2);
			return true;
		}

		public static bool Shows(string text) { return Drawn.Exists(d => d.Text == text); }

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / DeltaTime - 1e-4);
			Step(frames);
		}

		public static void Step()
		{
			Frame++;
			realtime += DeltaTime;
			deltaTime = DeltaTime * Time.timeScale;
			time += deltaTime;
			buttons = buttonsNext; buttonsNext = new HashSet<string>();
			keys = keysNext; keysNext = new HashSet<string>();
			click = clickNext; clickNext = null;
			WebPage.Answer();
			Awaken();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !mb.enabled || !Live(mb)) continue;
				mb.started = true;
				Call(mb, "Start", null, false);
			}
			// FixedUpdate runs once per frame with the frame's own step, and not at all when
			// timeScale is 0. Unity runs it on a fixed timestep, zero or several times in a frame.
			if (deltaTime > 0)
			{
				Broadcast("FixedUpdate");
				Physics.Step(deltaTime);
			}
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			drawing = new List<Drawn>();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started || !mb.enabled || !Live(mb)) continue;
				GUI.ResetState();
				int first = drawing.Count;
				// OnGUI runs once per script per frame. Unity calls it once for each GUI event, so
				// at least once for layout and once for repaint.
				Call(mb, "OnGUI", null, false);
				for (int i = first; i < drawing.Count; i++) drawing[i].Depth = GUI.depth;
			}
			Drawn = drawing;
			EndOfFrame();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.enabled && Live(mb)) Call(mb, message, null, false);
		}

		static bool Live(Component c) { return !c.destroyed && c.gameObject.active; }

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, double> entry in toDestroy.ToArray())
			{
				if (entry.Value > time + 1e-6) continue;
				toDestroy.Remove(entry);
				DestroyNow(entry.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		internal static void RequestLevel(string name) { pendingLevel = name; }

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> live = new List<GameObject>();
			foreach (GameObject go in objects) if (!go.destroyed && !go.isPrefab) live.Add(go);
			return live;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
				if (go.active)
					foreach (Component c in go.components) if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		internal static void Created(Component c) { toAwake.Add(c); }

		// Main() (a converted script's load-time code), then Awake(), once a component's fields are
		// set: after the scene builder, after Instantiate's copy, or before the next frame.
		internal static void Awaken()
		{
			while (toAwake.Count > 0)
			{
				Component[] list = toAwake.ToArray();
				toAwake.Clear();
				foreach (Component c in list)
				{
					// Inactive objects are not skipped, so their scripts get Awake at load. Unity
					// holds Awake back until the object is first activated.
					if (c.destroyed || c.gameObject.isPrefab || !(c is MonoBehaviour)) continue;
					Call(c, "Main", null, false);
					Call(c, "Awake", null, false);
				}
			}
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			found = list.ToArray();
			methods[key] = found;
			return found;
		}

		// Calls a script's method by name; a method that returns IEnumerator runs as a coroutine.
		internal static bool Call(Component c, string name, object arg, bool hasArg)
		{
			if (!(c is MonoBehaviour)) return false;
			MethodInfo[] found = Methods(c.GetType(), name);
			if (found.Length == 0) return false;
			MethodInfo method = null;
			if (hasArg) method = Array.Find(found, m => m.GetParameters().Length == 1);
			if (method == null) method = Array.Find(found, m => m.GetParameters().Length == 0);
			if (method == null) return false;
			object[] args = new object[0];
			if (method.GetParameters().Length == 1)
			{
				Type p = method.GetParameters()[0].ParameterType;
				args = new object[] { arg != null && !p.IsInstanceOfType(arg) && arg is IConvertible ? Convert.ChangeType(arg, p) : arg };
			}
			try
			{
				object result = method.Invoke(c, args);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return true;
		}

		// Engine messages go to every script of the object; SendMessage logs an error with no receiver.
		internal static void Send(GameObject go, string name, object value, bool hasArg, bool needReceiver)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed && Call(c, name, value, hasArg)) received = true;
			if (!received && needReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = Frame;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				foreach (Coroutine parent in coroutines.ToArray())
					if (!parent.done && parent.waitFor == co) Advance(parent);
				return;
			}
			co.waitFor = co.routine.Current;
			if (co.waitFor is WaitForSeconds) co.resumeAt = time + ((WaitForSeconds)co.waitFor).seconds;
		}

		static bool Ready(Coroutine co)
		{
			if (co.lastFrame == Frame) return false;
			if (co.waitFor is WaitForSeconds) return time >= co.resumeAt - 1e-6;
			if (co.waitFor is WWW) return ((WWW)co.waitFor).isDone;
			if (co.waitFor is Coroutine) return ((Coroutine)co.waitFor).done;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!Live(co.owner))
				{
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (Ready(co)) Advance(co);
			}
		}

		// ---- Instantiate and Destroy ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject copy = CloneTree(source, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			toAwake.AddRange(made);
			Awaken();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
				made.Add(n);
			}
			foreach (Transform child in source.transform.Children())
			{
				GameObject childCopy = CloneTree(child.gameObject, map, made);
				childCopy.transform.localPosition = Vector3.zero;
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		// Scripts get their serialized (public) fields; engine components all their own fields.
		static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Non-public script fields are skipped even when marked [SerializeField],
					// which Unity does copy.
					if ((!engine && !f.IsPublic) || f.IsNotSerialized || f.IsInitOnly) continue;
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
			if (source is MonoBehaviour) ((MonoBehaviour)copy).enabled = ((MonoBehaviour)source).enabled;
			copy.AfterCopy();
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (value is Object && map.TryGetValue((Object)value, out mapped)) return mapped;
			if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
			{
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null) return;
			toDestroy.Add(new KeyValuePair<Object, double>(obj, time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				if (go.transform.parent != null) go.transform.parent = null;
				foreach (Component c in go.components) c.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			else if (obj is Component)
				((Component)obj).gameObject.components.Remove((Component)obj);
			obj.destroyed = true;
		}
	}

	// The web page that hosts the player: it records and prints every Application.ExternalCall,
	// and keeps the page's cookie string. GetCookies(object, method) answers on the next frame by
	// SendMessage with the cookie string; SetCookie("name=value; expires=...") applies a write,
	// and an expiry date in the past deletes the cookie.
	public static class WebPage
	{
		public static string Cookies = "";
		public static List<string> Calls = new List<string>();
		static List<string[]> answers = new List<string[]>();

		internal static void Reset()
		{
			Cookies = "";
			Calls.Clear();
			answers.Clear();
		}

		internal static void Call(string functionName, object[] args)
		{
			string call = functionName + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
			Calls.Add(call);
			if (Host.Echo) Console.WriteLine("page: " + call);
			if (functionName == "GetCookies") answers.Add(new string[] { (string)args[0], (string)args[1] });
			if (functionName == "SetCookie") SetCookie((string)args[0]);
		}

		internal static void Answer()
		{
			foreach (string[] answer in answers.ToArray())
			{
				answers.Remove(answer);
				GameObject receiver = GameObject.Find(answer[0]);
				if (receiver) receiver.SendMessage(answer[1], Cookies);
			}
		}

		static void SetCookie(string cookie)
		{
			string[] parts = cookie.Split(';');
			string name = parts[0].Split('=')[0].Trim();
			bool expired = false;
			foreach (string part in parts)
			{
				string p = part.Trim();
				if (p.StartsWith("expires=")) expired = DateTime.Parse(p.Substring(8)).ToUniversalTime() <= DateTime.UtcNow;
			}
			List<string> kept = new List<string>();
			foreach (string pair in Cookies.Split(';'))
				if (pair.Trim().Length > 0 && pair.Split('=')[0].Trim() != name) kept.Add(pair.Trim());
			if (!expired) kept.Add(parts[0].Trim());
			Cookies = string.Join("; ", kept);
		}
	}
}
