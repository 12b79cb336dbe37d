// Stand-in for the game engine's GameObject and Component: components by type, active flags with
// the engine's lifecycle calls, messages sent to methods by name, and the old property shortcuts
// (collider, renderer, animation).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _isAsset;
		internal bool _dontDestroyOnLoad;
		Transform _transform;
		int _layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			_transform = new Transform();
			AttachRaw(_transform);
			tag = "Untagged";
			if (inScene) Scene.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		public int layer
		{
			get { return _layer; }
			set
			{
				if (value < 0 || value > 31) throw new ArgumentException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				_layer = value;
			}
		}
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (_isAsset || _destroyed) return false;
				for (Transform t = _transform; t != null; t = t.parent)
				{
					if (!t.gameObject._activeSelf) return false;
				}
				return Scene.Contains(_transform.root.gameObject);
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			_activeSelf = value;
			bool isActive = activeInHierarchy;
			if (!wasActive && isActive) Scene.Awaken(this);
			else if (wasActive && !isActive) Scene.Deactivate(this);
		}

		internal void AttachRaw(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			// Only the first type a RequireComponent names is added, where Unity's attribute can
			// name up to three types and adds each one that is missing.
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachRaw(c);
			if (activeInHierarchy) Scene.AwakenComponent(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in _components)
			{
				if (!c._destroyed && c.GetType().Name == type) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in _components)
			{
				if (!c._destroyed && c is T) list.Add((T)c);
			}
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy && !_isAsset) return null;
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in _transform)
			{
				if (!child.gameObject._activeSelf) continue;
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(list, includeInactive);
			return list.ToArray();
		}
		void CollectInChildren<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !_activeSelf) return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in _transform) child.gameObject.CollectInChildren(list, includeInactive);
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = _transform; t != null; t = t.parent)
			{
				received |= t.gameObject.Deliver(methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Messages reach every script on an active object, enabled or not, as in the engine.
		internal bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in _components.ToArray())
			{
				if (c._destroyed || !(c is MonoBehaviour)) continue;
				received |= Messages.Invoke(c, methodName, value);
			}
			return received;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Scene.Objects())
			{
				if (go.transform.parent != null || go.name != path[0] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				for (int i = 1; i < path.Length && t != null; i++) t = t.Find(path[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			if (path.Length == 1)
			{
				foreach (GameObject go in Scene.Objects())
				{
					if (go.name == name && go.activeInHierarchy) return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public Collider collider { get { return _gameObject.collider; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Animation animation { get { return _gameObject.animation; } }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessageUpwards(methodName, value, options); }
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (_gameObject != null && _gameObject.activeInHierarchy && this is MonoBehaviour)
				{
					MonoBehaviour mb = (MonoBehaviour)this;
					if (value)
					{
						if (!mb._awoken) Scene.AwakenComponent(mb);
						else Messages.Invoke(mb, "OnEnable", null);
					}
					else Messages.Invoke(mb, "OnDisable", null);
				}
			}
		}
	}

	/// <summary>Calls a script's method by name, private ones too, as the engine's messages do.</summary>
	static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

		public static MethodInfo Find(Type type, string name)
		{
			MethodInfo m;
			if (_cache.TryGetValue((type, name), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name && candidate.GetParameters().Length <= 1)
					{
						m = candidate;
						break;
					}
				}
			}
			_cache[(type, name)] = m;
			return m;
		}

		public static bool Invoke(Component c, string name, object value)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object result;
			try
			{
				result = m.Invoke(c, ps.Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is System.Collections.IEnumerator && c is MonoBehaviour)
			{
				((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)result);
			}
			return true;
		}
	}
}
