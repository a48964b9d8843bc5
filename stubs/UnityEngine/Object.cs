// Stand-in for the Unity engine (a host, not rebuilt): Object, GameObject, Component, Behaviour,
// MonoBehaviour and the frame step that the example host calls. Only what the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		/// <summary>
		/// Here only a null reference tests false; in Unity a destroyed object tests false as well,
		/// but Destroy in this stub leaves references true.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

		/// <summary>Deactivates a GameObject and takes it and its children out of the scene.</summary>
		public static void Destroy(Object o)
		{
			// Acts at once, takes only a GameObject and calls no OnDestroy; Unity waits until the
			// end of the frame, calls OnDestroy and also accepts a component.
			GameObject go = o as GameObject;
			go.SetActive(false);
			go.transform.SetParent(null);
			foreach (GameObject g in go.GetComponentsInChildren<Transform>().Select(t => t.gameObject)) GameObject.all.Remove(g);
		}

		/// <summary>Clones a GameObject hierarchy (or a component's object): public fields are copied and
		/// references inside the hierarchy point at the clones, as the editor's instantiate does.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject src = original is Component c ? c.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
			}
			clone.name = src.name + "(Clone)";
			clone.Activate();
			return original is Component ? (T)map[original] : (T)(Object)clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.activeSelf, false);
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.SetParent(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component comp in src.components)
			{
				if (comp is Transform) continue;
				var copy = (Component)Activator.CreateInstance(comp.GetType());
				map[comp] = go.Attach(copy);
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).SetEnabledQuiet(b.enabled);
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				// Only public fields are copied; Unity's Instantiate also copies private fields
				// marked SerializeField.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(from);
					if (v is Object o && map.TryGetValue(o, out Object m)) v = m;
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++)
						{
							object e = a.GetValue(i);
							na.SetValue(e is Object eo && map.TryGetValue(eo, out Object em) ? em : e, i);
						}
						v = na;
					}
					f.SetValue(to, v);
				}
			}
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		private bool m_activeSelf = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true, true) { }
		internal GameObject(string name, bool active, bool activate)
		{
			this.name = name;
			m_activeSelf = active;
			transform = new Transform();
			Attach(transform);
			all.Add(this);
			if (activate) Activate();
		}

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			if (!value) { Deactivate(); m_activeSelf = false; return; }
			m_activeSelf = true;
			if (!before && activeInHierarchy) Activate();
		}

		/// <summary>Awake (once) and OnEnable on every enabled behaviour that is now active, parents first.</summary>
		internal void Activate()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				if (c is Behaviour b)
				{
					b.CallAwake();
					if (b.enabled && activeInHierarchy) b.Call("OnEnable");
				}
			}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Activate();
		}

		internal void Deactivate()
		{
			if (!activeInHierarchy) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Deactivate();
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				if (c is Behaviour b && b.enabled) b.Call("OnDisable");
			}
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is Behaviour b && activeInHierarchy)
			{
				b.CallAwake();
				if (b.enabled && activeInHierarchy) b.Call("OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			var list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return list.ToArray();
		}

		/// <summary>Calls the named method, public or not, on every behaviour of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			// A message that no behaviour handles is silently ignored; with its default option
			// Unity logs an error when there is no receiver.
			foreach (Component c in components.ToArray()) if (c is Behaviour b) b.Call(methodName, value);
		}

		/// <summary>The first active object with this name.</summary>
		public static GameObject Find(string name)
		{
			return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;
		private bool m_awoken;
		private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && m_awoken) Call(value ? "OnEnable" : "OnDisable");
			}
		}
		internal void SetEnabledQuiet(bool value) { m_enabled = value; }
		public bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }

		internal void CallAwake()
		{
			if (m_awoken) return;
			m_awoken = true;
			Call("Awake");
		}

		internal bool Call(string method, params object[] args)
		{
			var key = (GetType(), method);
			if (!s_methods.TryGetValue(key, out MethodInfo mi))
			{
				for (Type t = GetType(); t != null && mi == null; t = t.BaseType)
				{
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
				}
				s_methods[key] = mi;
			}
			if (mi == null) return false;
			try
			{
				mi.Invoke(this, mi.GetParameters().Length == 0 ? null : new[] { args.Length > 0 ? args[0] : null });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string methodName;
		internal object waiting;
		internal float resumeAt;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal bool started;

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo mi = null;
			for (Type t = GetType(); t != null && mi == null; t = t.BaseType)
				mi = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started"); return null; }
			return Start((IEnumerator)mi.Invoke(this, null), methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }

		private Coroutine Start(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { routine = routine, methodName = methodName };
			coroutines.Add(co);
			Engine.Advance(this, co);
			return co;
		}

		public void StopCoroutine(string methodName) { coroutines.RemoveAll(c => c.methodName == methodName); }
		public void StopCoroutine(Coroutine routine) { coroutines.Remove(routine); }
		public void StopAllCoroutines() { coroutines.Clear(); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>
	/// The frame step that the example host calls in Unity's place: physics step and FixedUpdate,
	/// Update, coroutines, LateUpdate, then Time moves on.
	/// </summary>
	public static class Engine
	{
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) StepOnce();
		}

		static void StepOnce()
		{
			// Each frame here lasts exactly one fixed step, so FixedUpdate runs once per frame; in
			// Unity frame time varies and FixedUpdate can run zero or several times in a frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			var live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
			foreach (Behaviour b in live)
			{
				if (b is MonoBehaviour mb && b.isActiveAndEnabled && !mb.started) { mb.started = true; b.Call("Start"); }
			}
			// Bodies move before FixedUpdate here, while Unity runs FixedUpdate first and then its
			// physics step.
			foreach (Behaviour b in live) if (b is Rigidbody2D body && b.gameObject.activeInHierarchy) body.Simulate(Time.deltaTime);
			foreach (Behaviour b in live) if (b.isActiveAndEnabled) b.Call("FixedUpdate");
			foreach (Behaviour b in live) if (b.isActiveAndEnabled) b.Call("Update");
			foreach (Behaviour b in live)
			{
				if (b is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
				{
					foreach (Coroutine co in mb.coroutines.ToArray())
					{
						if (!mb.coroutines.Contains(co)) continue;
						// Any other yielded value, WaitForEndOfFrame included, resumes on the next
						// frame after Update; Unity resumes WaitForEndOfFrame at the end of the
						// same frame.
						if (co.waiting is WaitForSeconds && Time.time < co.resumeAt) continue;
						if (co.waiting is Coroutine inner && inner.routine != null && ((MonoBehaviour)b).coroutines.Contains(inner)) continue;
						Advance(mb, co);
					}
				}
			}
			foreach (Behaviour b in live) if (b.isActiveAndEnabled) b.Call("LateUpdate");
		}

		internal static void Advance(MonoBehaviour owner, Coroutine co)
		{
			if (!co.routine.MoveNext()) { owner.coroutines.Remove(co); co.routine = null; return; }
			co.waiting = co.routine.Current;
			if (co.waiting is WaitForSeconds w) co.resumeAt = Time.time + w.seconds - 0.0001f;
		}

		/// <summary>Forgets every object, for a new scene load or a new test.</summary>
		public static void Reset()
		{
			GameObject.all.Clear();
			Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
		}
	}
}
