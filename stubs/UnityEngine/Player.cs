// Stand-in for Unity's player loop (stand-in only: Unity itself has no such class). It keeps the scene,
// sends the messages by name, runs the coroutines and plays frames for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Game time of one frame.</summary>
		public static float FrameTime = 0.02f;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		static readonly List<string> levelsToLoad = new List<string>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int loading;
		static float fixedPassing;
		static int fixedSteps;

		/// <summary>The scene's live objects, in the order they were made.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		/// <summary>The host registers each scene's builder under the scene's name.</summary>
		public static void RegisterScene(string name, System.Action build) { scenes[name] = build; }

		/// <summary>Loads a scene now, as the player does at start.</summary>
		public static void Load(string name)
		{
			levelsToLoad.Add(name);
			LoadLevels();
		}

		internal static void QueueLevel(string name, bool additive)
		{
			if (!additive) {
				levelsToLoad.Clear();
			}
			levelsToLoad.Add(additive ? "+" + name : name);
		}

		/// <summary>Takes an object and its children out of the scene, to serve as a prefab.</summary>
		public static void Prefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			pending.RemoveAll(c => c.owner == go);
			foreach (Transform child in go.transform.children) {
				Prefab(child.gameObject);
			}
		}

		/// <summary>Plays frames until that much game time has passed.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) {
				Frame();
			}
		}

		public static void Frame()
		{
			// Each frame advances game time by exactly FrameTime times timeScale, so frame timing
			// is fixed; Unity measures the real time that passed.
			Time.frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Live()) {
				if (mb.awoken && !mb.started && mb.enabled) {
					mb.started = true;
					IEnumerator routine = Find(mb.GetType(), "Start") == null ? null : Invoke(mb, "Start", null) as IEnumerator;
					if (routine != null) {
						mb.StartCoroutine(routine);
					}
				}
			}
			fixedPassing += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedPassing >= Time.fixedDeltaTime - 1e-5f) {
				fixedPassing -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				fixedSteps++;
				Resume(co => co.waitFor is WaitForFixedUpdate && co.resumeAt < fixedSteps);
			}
			Time.deltaTime = frameDelta;
			Send("Update");
			Resume(co => co.resumeAt < Time.frameCount && Ready(co));
			Send("LateUpdate");
			Resume(co => co.waitFor is WaitForEndOfFrame);
			Input.EndFrame();
			foreach (Object obj in doomed.ToArray()) {
				Kill(obj);
			}
			doomed.Clear();
			LoadLevels();
		}

		/// <summary>Tells every script that the application leaves (true) or comes back (false).</summary>
		public static void Pause(bool paused) { Send("OnApplicationPause", paused); }

		/// <summary>Calls OnDrawGizmos as the editor does when it draws the scene.</summary>
		public static void DrawGizmos() { Send("OnDrawGizmos"); }

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.isActive && !go.destroyed) {
					foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) {
						if (!mb.destroyed) {
							yield return mb;
						}
					}
				}
			}
		}

		static void Send(string message, object value = null)
		{
			foreach (MonoBehaviour mb in Live()) {
				if (mb.started && mb.enabled || message == "OnApplicationPause" || message == "OnDrawGizmos") {
					Call(mb, message, value);
				}
			}
		}

		static bool Ready(Coroutine waiting)
		{
			object wait = waiting.waitFor;
			WaitForSeconds seconds = wait as WaitForSeconds;
			if (seconds != null) {
				return Time.time >= waiting.waitStart + seconds.seconds - 1e-4f;
			}
			WWW www = wait as WWW;
			if (www != null) {
				// Yielding a WWW blocks the whole frame until the answer arrives or 30 seconds
				// pass, and the coroutine then resumes even without an answer; Unity keeps the
				// game running and resumes only once the download is done.
				www.Wait();
				return true;
			}
			Coroutine co = wait as Coroutine;
			if (co != null) {
				return co.done;
			}
			return !(wait is WaitForFixedUpdate || wait is WaitForEndOfFrame);
		}

		static void LoadLevels()
		{
			while (levelsToLoad.Count > 0) {
				string name = levelsToLoad[0];
				levelsToLoad.RemoveAt(0);
				if (!name.StartsWith("+")) {
					foreach (GameObject go in objects.ToArray()) {
						Kill(go);
					}
					coroutines.Clear();
				}
				System.Action build;
				if (!scenes.TryGetValue(name.TrimStart('+'), out build)) {
					Debug.LogError("Level '" + name.TrimStart('+') + "' is not registered");
					continue;
				}
				loading++;
				build();
				loading--;
				Flush();
			}
		}

		// --- objects and components ---

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static Component Attach(GameObject go, Component c)
		{
			c.owner = go;
			c.name = go.name;
			go.components.Add(c);
			Awaken(c);
			return c;
		}

		internal static Component Add(GameObject go, Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				// Only the first type named by each RequireComponent is added here; Unity also
				// adds the second and third types the attribute can name.
				if (go.GetComponent(rc.m_Type0) == null) {
					Add(go, rc.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			Awaken(c);
			return c;
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
		}

		static void Awaken(Component c)
		{
			if (loading > 0) {
				pending.Add(c);
				return;
			}
			GameObject go = c.owner;
			if (go.isPrefab || go.destroyed || !go.isActive || c.awoken) {
				return;
			}
			c.awoken = true;
			Call(c, "Awake", null);
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled) {
				Call(c, "OnEnable", null);
			}
			// As on a device, each script hears OnApplicationPause(false) after its Awake.
			Call(c, "OnApplicationPause", false);
		}

		static void Flush()
		{
			if (loading > 0) {
				return;
			}
			Component[] list = pending.ToArray();
			pending.Clear();
			foreach (Component c in list) {
				Awaken(c);
			}
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.isPrefab || loading > 0) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (go.isActive && !c.awoken) {
					Awaken(c);
				} else if (b != null && b.enabled && c.awoken) {
					Call(c, go.isActive ? "OnEnable" : "OnDisable", null);
				}
			}
			if (!go.isActive) {
				StopCoroutines(co => co.owner.owner == go);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.awoken && b.owner.isActive && !b.owner.isPrefab && !b.destroyed) {
				Call(b, b.enabled ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void DestroyAtFrameEnd(Object obj)
		{
			// Destroying a Transform is silently ignored here, where Unity refuses it with a
			// logged error.
			if (!ReferenceEquals(obj, null) && !(obj is Transform)) {
				doomed.Add(obj);
			}
		}

		static void Kill(Object obj)
		{
			if (obj.destroyed) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				Leave(c);
				c.owner.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Kill(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				Leave(c);
			}
			go.destroyed = true;
			if (go.transform.parent != null) {
				go.transform.parent.children.Remove(go.transform);
			}
			objects.Remove(go);
		}

		static void Leave(Component c)
		{
			Behaviour b = c as Behaviour;
			if (c.awoken && c.owner.isActive && b != null && b.enabled) {
				Call(c, "OnDisable", null);
			}
			if (c.awoken) {
				Call(c, "OnDestroy", null);
			}
			c.destroyed = true;
			StopCoroutines(co => co.owner == c);
		}

		// --- Instantiate ---

		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			loading++;
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			loading--;
			Flush();
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.isActive = source.isActive;
			map[source] = go;
			map[source.transform] = go.transform;
			Transform from = source.transform;
			go.transform.localPosition = from.localPosition;
			go.transform.localScale = from.localScale;
			go.transform.localEulerAngles = from.localEulerAngles;
			foreach (Component c in source.components.Skip(1)) {
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.owner = go;
				go.components.Add(nc);
				Behaviour b = c as Behaviour;
				if (b != null) {
					((Behaviour)nc).enabled = b.enabled;
				}
				map[c] = nc;
				Awaken(nc);
			}
			foreach (Transform child in from.children) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parent = go.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localScale = child.localScale;
			}
			return go;
		}

		/// <summary>Copies the serialized fields (public or [SerializeField]), pointing references
		/// into the copied hierarchy at their copies.</summary>
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized
						&& !typeof(Delegate).IsAssignableFrom(f.FieldType)) {
						f.SetValue(to, Remap(f.GetValue(from), map));
					}
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null)) {
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			// Other references, such as an instance of a plain serializable class or a dictionary,
			// end up shared by the original and the copy; Unity gives the copy its own instance of
			// a serializable class and leaves a field it cannot serialize, such as a dictionary,
			// as the new object's initializer set it.
			return value;
		}

		// --- messages ---

		/// <summary>Calls the method of that name, of any access, declared on the type or a base type;
		/// a method without parameters is called without the value. False when there is none.</summary>
		internal static bool Call(object target, string name, object value)
		{
			if (Find(target.GetType(), name) == null) {
				return false;
			}
			Invoke(target, name, value);
			return true;
		}

		internal static object Invoke(object target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) {
				Debug.LogError(string.Format("{0} has no method {1}", target.GetType().Name, name));
				return null;
			}
			try {
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogError(string.Format("{0}.{1}: {2}", target.GetType().Name, name, e.InnerException));
				return null;
			}
		}

		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[key] = found;
			}
			return found;
		}

		// --- coroutines ---

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void StopCoroutines(Predicate<Coroutine> match)
		{
			foreach (Coroutine co in coroutines.Where(c => match(c))) {
				co.done = true;
			}
			coroutines.RemoveAll(match);
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || co.owner.destroyed) {
					coroutines.Remove(co);
					co.done = true;
					continue;
				}
				if (ready(co)) {
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
		}

		/// <summary>Runs the coroutine to its next yield; a yielded enumerator runs nested in it.</summary>
		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0) {
				IEnumerator e = co.stack.Peek();
				bool moved;
				try {
					moved = e.MoveNext();
				} catch (Exception ex) {
					Debug.LogError(string.Format("Coroutine of {0}: {1}", co.owner.GetType().Name, ex));
					break;
				}
				if (!moved) {
					co.stack.Pop();
					continue;
				}
				IEnumerator nested = e.Current as IEnumerator;
				if (nested != null) {
					co.stack.Push(nested);
					continue;
				}
				co.waitFor = e.Current;
				co.waitStart = Time.time;
				co.resumeAt = co.waitFor is WaitForFixedUpdate ? fixedSteps : Time.frameCount;
				return;
			}
			co.done = true;
		}

		/// <summary>Forgets every object, scene and coroutine, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) {
				Kill(go);
			}
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			levelsToLoad.Clear();
			Time.time = 0;
			Time.timeScale = 1;
		}
	}
}
