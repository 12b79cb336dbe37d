// Stand-in for the game engine's Animator: the least state machine the game's animation driving
// needs. A controller asset lists each layer's states (name, tag, length, looping) and the
// transitions into them, each taken when its parameter is non-zero. A transition lasts one frame;
// a state entered by a transition holds while that transition's parameter does, unless the
// transition may re-enter its own state (self), and a non-looping state that has played through
// goes back to its layer's first state. Time advances the states' normalized time; nothing is
// animated. Activating its object starts it over.
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal class State
		{
			public string name;
			public string tag;
			public float length;
			public bool loop;
		}

		internal class Transition
		{
			public string name;
			public string to;
			public string when;
			public bool self;
		}

		internal class Layer
		{
			public string name;
			public List<State> states = new List<State>();
			public List<Transition> transitions = new List<Transition>();
		}

		internal readonly List<Layer> _layers = new List<Layer>();

		/// <summary>Reads a controller asset: layer elements holding state and transition elements.</summary>
		public RuntimeAnimatorController(XElement controller)
		{
			foreach (XElement l in controller.Elements("layer"))
			{
				Layer layer = new Layer { name = (string)l.Attribute("name") };
				foreach (XElement s in l.Elements("state"))
				{
					layer.states.Add(new State
					{
						name = (string)s.Attribute("name"),
						tag = (string)s.Attribute("tag") ?? "",
						length = float.Parse((string)s.Attribute("length") ?? "1", CultureInfo.InvariantCulture),
						loop = (string)s.Attribute("loop") == "true",
					});
				}
				foreach (XElement t in l.Elements("transition"))
				{
					layer.transitions.Add(new Transition { name = (string)t.Attribute("name") ?? "", to = (string)t.Attribute("to"), when = (string)t.Attribute("when"), self = (string)t.Attribute("self") == "true" });
				}
				_layers.Add(layer);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal int _tagHash;
		internal int _nameHash;
		internal float _length;
		internal float _normalizedTime;

		public float normalizedTime { get { return _normalizedTime; } }
		public float length { get { return _length; } }
		public int tagHash { get { return _tagHash; } }
		public int nameHash { get { return _nameHash; } }
		public bool IsTag(string tag) { return Animator.StringToHash(tag) == _tagHash; }
		public bool IsName(string name) { return Animator.StringToHash(name) == _nameHash; }
	}

	public struct AnimatorTransitionInfo
	{
		internal int _userNameHash;
		internal float _normalizedTime;

		public float normalizedTime { get { return _normalizedTime; } }
		public int userNameHash { get { return _userNameHash; } }
		public bool IsUserName(string name) { return Animator.StringToHash(name) == _userNameHash; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		class Layer
		{
			public RuntimeAnimatorController.Layer data;
			public float weight;
			public RuntimeAnimatorController.State current;
			public AnimatorStateInfo currentInfo;
			public RuntimeAnimatorController.Transition enteredBy;
			public RuntimeAnimatorController.Transition transition;
			public RuntimeAnimatorController.State next;
		}

		readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
		List<Layer> _layers;
		RuntimeAnimatorController _built;

		List<Layer> Layers
		{
			get
			{
				if (_built != runtimeAnimatorController || _layers == null)
				{
					_built = runtimeAnimatorController;
					_layers = new List<Layer>();
					if (_built != null)
					{
						foreach (RuntimeAnimatorController.Layer data in _built._layers)
						{
							// Layers after the first start at weight 0 whatever their controller
							// says, where Unity starts each layer at the default weight set in its
							// controller; the controller asset read here carries no weight at all.
							Layer l = new Layer { data = data, weight = _layers.Count == 0 ? 1f : 0f };
							Enter(l, data.states.Count > 0 ? data.states[0] : null, null);
							_layers.Add(l);
						}
					}
				}
				return _layers;
			}
		}

		Layer At(int layer)
		{
			List<Layer> layers = Layers;
			if (layer < 0 || layer >= layers.Count)
			{
				Debug.LogWarning("Animator has no layer " + layer + " on " + name);
				return new Layer();
			}
			return layers[layer];
		}

		public static int StringToHash(string name)
		{
			// FNV-1a: a stable hash of the name.
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name ?? "") h = (h ^ c) * 16777619;
				return h;
			}
		}

		public int layerCount { get { return Layers.Count; } }
		public string GetLayerName(int layer) { return At(layer).data.name; }
		public void SetLayerWeight(int layer, float weight) { At(layer).weight = weight; }
		public float GetLayerWeight(int layer) { return At(layer).weight; }

		/// <summary>
		/// Any name is stored, since the controller read here declares no parameters, where Unity
		/// warns of a parameter its controller lacks and leaves it unset.
		/// </summary>
		public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
		public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { _parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) ? (float)v : 0f; }
		public bool GetBool(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) && (bool)v; }
		public int GetInteger(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) ? (int)v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return At(layer).currentInfo; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { Layer l = At(layer); return l.transition != null ? Info(l.next) : new AnimatorStateInfo(); }
		public bool IsInTransition(int layer) { return At(layer).transition != null; }
		/// <summary>
		/// Only the name hash is filled in: normalizedTime stays 0 because a transition here lasts
		/// one frame, where in Unity it runs from 0 to 1 over the transition's duration.
		/// </summary>
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer)
		{
			Layer l = At(layer);
			return new AnimatorTransitionInfo { _userNameHash = l.transition != null ? StringToHash(l.transition.name) : 0 };
		}

		static AnimatorStateInfo Info(RuntimeAnimatorController.State state)
		{
			if (state == null) return new AnimatorStateInfo();
			return new AnimatorStateInfo { _tagHash = StringToHash(state.tag), _nameHash = StringToHash(state.name), _length = state.length };
		}

		static void Enter(Layer l, RuntimeAnimatorController.State state, RuntimeAnimatorController.Transition by)
		{
			l.current = state;
			l.currentInfo = Info(state);
			l.enteredBy = by;
			l.transition = null;
			l.next = null;
		}

		bool Holds(RuntimeAnimatorController.Transition t)
		{
			object v;
			if (t == null || !_parameters.TryGetValue(StringToHash(t.when), out v)) return false;
			if (v is bool) return (bool)v;
			if (v is int) return (int)v != 0;
			return (float)v != 0f;
		}

		RuntimeAnimatorController.State Find(Layer l, string stateName)
		{
			return l.data.states.Find(s => s.name == stateName);
		}

		/// <summary>Back to each layer's first state and every parameter's default, as on activation.</summary>
		internal void Restart()
		{
			_parameters.Clear();
			_layers = null;
		}

		internal void Advance(float deltaTime)
		{
			if (!enabled || runtimeAnimatorController == null) return;
			foreach (Layer l in Layers)
			{
				if (l.current == null) continue;
				if (l.transition != null)
				{
					Enter(l, l.next, l.transition);
					continue;
				}
				if (l.current.length > 0f) l.currentInfo._normalizedTime += deltaTime * speed / l.current.length;
				if (Holds(l.enteredBy) && !l.enteredBy.self) continue;

				RuntimeAnimatorController.Transition start = l.data.transitions.Find(t => (t.to != l.current.name || t.self) && Holds(t));
				if (start != null)
				{
					l.transition = start;
					l.next = Find(l, start.to);
				}
				else if (!l.current.loop && l.currentInfo._normalizedTime >= 1f && l.current != l.data.states[0])
				{
					l.transition = new RuntimeAnimatorController.Transition { name = "", to = l.data.states[0].name };
					l.next = l.data.states[0];
				}
			}
		}
	}
}
