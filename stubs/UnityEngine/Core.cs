// Stand-in for Unity's engine (UnityEngine): objects, components, behaviours, coroutines and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if ((object)g != null) g.transform.root.gameObject.kept = true;
		}

		/// <summary>
		/// Destroys at once, where Unity waits until the end of the current frame. A Transform is
		/// skipped silently here, where Unity logs an error for it.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (IsNull(o) || o is Transform) return;
			Component c = o as Component;
			GameObject g = o as GameObject;
			if (c != null) { c.gameObject.comps.Remove(c); Kill(c); }
			else if (g != null)
			{
				if ((object)g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				g.transform.parentT = null;
				KillTree(g);
			}
			else o.destroyed = true;
		}

		static void KillTree(GameObject g)
		{
			foreach (Transform t in g.transform.children.ToArray()) KillTree(t.gameObject);
			foreach (Component c in g.comps.ToArray()) Kill(c);
			g.destroyed = true;
			GameObject.all.Remove(g);
		}

		static void Kill(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null)
			{
				if (b.enabled && b.gameObject.activeInHierarchy) b.Message("OnDisable");
				b.Message("OnDestroy");
			}
			c.destroyed = true;
		}

		// Copies a GameObject tree (or the tree of a component, returning the matching copy); a Material gives a new Material.
		public static Object Instantiate(Object o)
		{
			if (o is Material) return new Material((Material)o);
			GameObject src = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			if ((object)src == null) { Object c = (Object)o.MemberwiseClone(); c.id = ++lastId; return c; }
			var map = new Dictionary<object, object>();
			var made = new List<Component[]>();
			GameObject copy = CopyTree(src, null, map, made);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = src.transform.position;
			copy.transform.localRotation = src.transform.rotation;
			// Every instance field of each component is copied, private and unserialized ones
			// included, where Unity copies only serialized fields. References into the copied tree
			// are remapped and arrays are cloned. A List or other collection stays shared with the
			// original, while Unity gives the copy its own.
			foreach (Component[] p in made)
				for (Type t = p[0].GetType(); t != typeof(Component); t = t.BaseType)
					if (t != typeof(MonoBehaviour))
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(p[1], Remap(f.GetValue(p[0]), map));
			foreach (Component[] p in made) GameObject.Wake(p[1]);
			return o is Component ? (Object)map[o] : copy;
		}

		static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map, List<Component[]> made)
		{
			GameObject n = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
			Transform t = n.transform, s = g.transform;
			map[g] = n; map[s] = t;
			t.parentT = parent;
			if ((object)parent != null) parent.children.Add(t);
			t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
			foreach (Component c in g.comps)
				if (!(c is Transform)) { Component k = n.Create(c.GetType()); map[c] = k; made.Add(new[] { c, k }); }
			foreach (Transform ch in s.children) CopyTree(ch.gameObject, t, map, made);
			return n;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object r;
			if (v != null && map.TryGetValue(v, out r)) return r;
			Array a = v as Array;
			if (a == null) return v;
			a = (Array)a.Clone();
			if (a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
			return a;
		}
	}

	public sealed class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> comps = new List<Component>();
		internal bool kept, active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			comps.Add(transform);
			all.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			MonoBehaviour[] bs = GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.enabled).ToArray();
			bool[] was = bs.Select(b => b.gameObject.activeInHierarchy).ToArray();
			active = value;
			for (int i = 0; i < bs.Length; i++)
				if (was[i] != bs[i].gameObject.activeInHierarchy) bs[i].Message(value ? "OnEnable" : "OnDisable");
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = Create(type);
			Wake(c);
			return c;
		}

		internal Component Create(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour) MonoBehaviour.all.Add((MonoBehaviour)c);
			return c;
		}

		/// <summary>
		/// Awake runs at once even on an inactive object, where Unity holds it back until the
		/// object is first activated.
		/// </summary>
		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null) return;
			b.Message("Awake");
			if (b.enabled && b.gameObject.activeInHierarchy) b.Message("OnEnable");
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var l = new List<T>();
			Collect(includeInactive, l);
			return l.ToArray();
		}

		void Collect<T>(bool inactive, List<T> into) where T : Component
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in comps) if (c is T) into.Add((T)c);
			foreach (Transform t in transform.children) t.gameObject.Collect(inactive, into);
		}

		/// <summary>
		/// A method name that no behaviour has is ignored silently, where Unity by default requires
		/// a receiver and logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).Message(methodName, value);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// Finds an active object by name, or by a path "a/b" of names (leading "/" = from a root).
		public static GameObject Find(string name)
		{
			string[] seg = name.Trim('/').Split('/');
			foreach (GameObject g in all)
			{
				if (!g.activeInHierarchy || g.name != seg[seg.Length - 1]) continue;
				Transform t = g.transform.parentT;
				int i = seg.Length - 2;
				for (; i >= 0 && (object)t != null && t.name == seg[i]; i--) t = t.parentT;
				if (i < 0 && (!name.StartsWith("/") || (object)t == null)) return g;
			}
			return null;
		}

		internal static List<T> Live<T>() where T : Component
		{
			List<T> l = new List<T>();
			foreach (GameObject g in all)
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (c is T && !c.destroyed) l.Add((T)c);
			return l;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }
		public Collider collider { get { return gameObject.collider; } }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour && gameObject.activeInHierarchy) ((MonoBehaviour)this).Message(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal static List<MonoBehaviour> all = new List<MonoBehaviour>();
		static Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
		internal bool started;

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Call { b = this, m = methodName, t = Time.time + time }); }
		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.b == (object)this); }
		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.b == (object)this && i.m == methodName); }
		public bool IsInvoking(string methodName) { return EngineHost.invokes.Any(i => i.b == (object)this && i.m == methodName); }

		/// <summary>
		/// Starts even when the game object is inactive, where Unity refuses to start the coroutine
		/// and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			c.Step();
			if (!c.done) EngineHost.coroutines.Add(c);
			return c;
		}

		public static void print(object message) { Debug.Log(message); }

		// Calls a message method (any access level) by name, with the argument when it takes one, as Unity does.
		internal void Message(string n, object arg = null)
		{
			var key = Tuple.Create(GetType(), n);
			MethodInfo[] ms;
			if (!methods.TryGetValue(key, out ms))
			{
				var l = new List<MethodInfo>();
				for (Type t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					l.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == n && m.GetParameters().Length <= 1));
				methods[key] = ms = l.ToArray();
			}
			MethodInfo m0 = null, m1 = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) m0 = m0 ?? m;
				else if (m1 == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) m1 = m;
			}
			MethodInfo pick = arg != null ? m1 ?? m0 : m0 ?? m1;
			if (pick == null) return;
			object r;
			try { r = pick.Invoke(this, pick.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return; }
			if (r is IEnumerator) StartCoroutine((IEnumerator)r);
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float until;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator e) { this.owner = owner; stack.Push(e); }

		internal bool Ready
		{
			get
			{
				if (wait is Coroutine) return ((Coroutine)wait).done;
				if (wait is WaitForSeconds) return Time.time >= until;
				return EngineHost.frameCount > frame;
			}
		}

		internal void Step()
		{
			try
			{
				while (stack.Count > 0)
				{
					IEnumerator e = stack.Peek();
					if (!e.MoveNext()) { stack.Pop(); continue; }
					if (e.Current is IEnumerator) { stack.Push((IEnumerator)e.Current); continue; }
					wait = e.Current;
					frame = EngineHost.frameCount;
					if (wait is WaitForSeconds) until = Time.time + ((WaitForSeconds)wait).seconds;
					return;
				}
			}
			catch (Exception x) { Debug.LogError(x); }
			done = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public static class Time
	{
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	// The host's handle on the engine: scenes, one frame at a time, and hooks for the other stand-ins.
	public static class EngineHost
	{
		internal class Call { public MonoBehaviour b; public string m; public float t; }
		internal static List<Call> invokes = new List<Call>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Tuple<string, bool>> loads = new List<Tuple<string, bool>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<Action> later = new List<Action>();
		static float fixedAcc;
		public static int frameCount;
		public static event Action OnFrame;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void Later(Action a) { later.Add(a); }

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static void Run(string m) { foreach (MonoBehaviour b in MonoBehaviour.all.ToArray()) if (b.started && Live(b)) b.Message(m); }
		static void Safe(Action a)
		{
			try { if (a != null) a(); }
			catch (Exception e) { Debug.LogError(e); }
		}

		public static void Frame()
		{
			frameCount++;
			// Each frame advances a fixed 1/60 s times timeScale, where Unity measures the real
			// time between frames.
			float dt = 1f / 60f * Time.timeScale;
			Time.deltaTime = dt;
			Time.time += dt;
			Input.BeginFrame();
			List<Action> due = later;
			later = new List<Action>();
			MonoBehaviour.all.RemoveAll(b => b.destroyed);

			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in MonoBehaviour.all.ToArray())
					if (!b.started && Live(b)) { b.started = again = true; b.Message("Start"); }
			}

			fixedAcc += dt;
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Run("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.deltaTime = dt;
			}

			foreach (Action a in due) Safe(a);
			Run("Update");

			foreach (Call c in invokes.OrderBy(i => i.t).ToArray())
				if (c.t <= Time.time && invokes.Remove(c) && !c.b.destroyed) c.b.Message(c.m);

			// Only a destroyed owner ends a coroutine here. Unity also stops a behaviour's
			// coroutines when its game object is deactivated.
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner.destroyed) c.done = true;
				else if (!c.done && c.Ready) c.Step();
			coroutines.RemoveAll(c => c.done);

			foreach (Animation a in GameObject.Live<Animation>()) if (a.enabled) a.Tick(dt);
			if (OnFrame != null) foreach (Action a in OnFrame.GetInvocationList()) Safe(a);
			Run("LateUpdate");

			while (loads.Count > 0)
			{
				string name = loads[0].Item1;
				bool additive = loads[0].Item2;
				loads.RemoveAt(0);
				if (!scenes.ContainsKey(name)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); continue; }
				if (!additive)
				{
					foreach (GameObject g in GameObject.all.ToArray())
						if (!g.destroyed && (object)g.transform.parentT == null && !g.kept) Object.Destroy(g);
					Application.loadedLevelName = name;
				}
				Safe(scenes[name]);
			}
		}
	}
}
