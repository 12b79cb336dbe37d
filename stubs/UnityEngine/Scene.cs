// Stand-in for the game engine's scene and player loop: which objects are live, the lifecycle
// calls in the engine's order, and destruction at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	static class Scene
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly HashSet<GameObject> _live = new HashSet<GameObject>();
		static readonly List<KeyValuePair<Object, double>> _pendingDestroy = new List<KeyValuePair<Object, double>>();

		public static void Register(GameObject go)
		{
			if (_live.Add(go)) _objects.Add(go);
		}
		public static bool Contains(GameObject go) { return _live.Contains(go); }
		public static GameObject[] Objects() { return _objects.ToArray(); }

		/// <summary>
		/// Clearing only marks every object and component destroyed and drops the lists, with no
		/// OnDisable or OnDestroy calls, unlike Unity, which sends both when a scene is unloaded.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject go in _objects)
			{
				go._destroyed = true;
				foreach (Component c in go._components) c._destroyed = true;
			}
			_objects.Clear();
			_live.Clear();
			_pendingDestroy.Clear();
		}

		#region Lifecycle
		// Awake and OnEnable for every script that is now active under go, as the engine does when
		// an object is created or activated; its animators start over.
		public static void Awaken(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go._components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is Animator) ((Animator)c).Restart();
				AwakenComponent(c);
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject._activeSelf) Awaken(child.gameObject);
			}
		}

		public static void AwakenComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb._destroyed) return;
			if (!mb._awoken)
			{
				mb._awoken = true;
				Messages.Invoke(mb, "Awake", null);
			}
			if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Messages.Invoke(mb, "OnEnable", null);
		}

		public static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb._destroyed) continue;
				mb.StopAllCoroutines();
				if (mb._awoken && mb.enabled) Messages.Invoke(mb, "OnDisable", null);
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject._activeSelf) Deactivate(child.gameObject);
			}
		}

		public static void ParentChanged(GameObject go, bool wasActive)
		{
			bool isActive = go.activeInHierarchy;
			if (!wasActive && isActive) Awaken(go);
			else if (wasActive && !isActive) Deactivate(go);
		}
		#endregion

		#region Destruction
		public static void DestroyLater(Object obj, float delay)
		{
			_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time._time + delay));
		}

		public static void DestroyNow(Object obj)
		{
			if (obj._destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.SetParentRaw(null);
				return;
			}
			Component c = obj as Component;
			if (c is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.StopAllCoroutines();
					if (mb._awoken && mb.enabled && mb.gameObject.activeInHierarchy) Messages.Invoke(mb, "OnDisable", null);
					if (mb._awoken) Messages.Invoke(mb, "OnDestroy", null);
				}
				c._destroyed = true;
				c.gameObject._components.Remove(c);
				return;
			}
			obj._destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb._awoken && !mb._destroyed) Messages.Invoke(mb, "OnDestroy", null);
			}
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			go._destroyed = true;
			foreach (Component c in go._components) c._destroyed = true;
			if (_live.Remove(go)) _objects.Remove(go);
		}
		#endregion

		#region Frame
		static IEnumerable<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in _objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled && mb._awoken) list.Add(mb);
				}
			}
			return list;
		}

		static void Call(string message, bool started)
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (mb._destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy || mb._started != started) continue;
				Messages.Invoke(mb, message, null);
			}
		}

		public static void Frame()
		{
			foreach (MonoBehaviour mb in Running())
			{
				if (mb._started || mb._destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
				mb._started = true;
				Messages.Invoke(mb, "Start", null);
			}
			// FixedUpdate runs exactly once per frame here, before Update, unlike Unity, which
			// runs it zero or more times per frame on a fixed time step.
			Call("FixedUpdate", true);
			Physics.Simulate();
			Call("Update", true);
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Animator a in go.GetComponents<Animator>()) a.Advance(Time.deltaTime);
				foreach (Animation a in go.GetComponents<Animation>()) a.Advance(Host.FrameTime);
				foreach (AudioSource a in go.GetComponents<AudioSource>()) a.Advance(Host.FrameTime);
			}
			foreach (GameObject go in Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go._components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					foreach (Coroutine co in mb._coroutines.ToArray())
					{
						if (!co._done && co.Ready && !mb._destroyed && go.activeInHierarchy) co.Step();
					}
				}
			}
			Call("LateUpdate", true);
			Host._draws.Clear();
			Call("OnGUI", true);
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			List<KeyValuePair<Object, double>> due = _pendingDestroy.FindAll(p => p.Value <= Time._time + 1e-6);
			_pendingDestroy.RemoveAll(p => p.Value <= Time._time + 1e-6);
			foreach (KeyValuePair<Object, double> p in due) DestroyNow(p.Key);
		}
		#endregion
	}
}
