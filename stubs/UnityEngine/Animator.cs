// Stand-in for the game engine's Animator. It has no state machine of its own: it holds the
// parameters and layer weights the game writes, and each layer's current state, transition and
// next state, which the host sets (SetState, StartTransition, EndTransition). Time advances the
// states' normalized time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal readonly string[] _layers;
		public RuntimeAnimatorController(string[] layerNames) { _layers = layerNames; }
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
			public float weight;
			public AnimatorStateInfo current;
			public AnimatorStateInfo next;
			public bool inTransition;
			public AnimatorTransitionInfo transition;
		}

		readonly Dictionary<int, object> _parameters = new Dictionary<int, object>();
		List<Layer> _layers;

		List<Layer> Layers
		{
			get
			{
				int count = runtimeAnimatorController != null ? runtimeAnimatorController._layers.Length : 0;
				if (_layers == null) _layers = new List<Layer>();
				while (_layers.Count < count) _layers.Add(new Layer { weight = _layers.Count == 0 ? 1f : 0f });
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
		public string GetLayerName(int layer) { return runtimeAnimatorController._layers[layer]; }
		public void SetLayerWeight(int layer, float weight) { At(layer).weight = weight; }
		public float GetLayerWeight(int layer) { return At(layer).weight; }

		public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
		public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
		public void SetInteger(string name, int value) { _parameters[StringToHash(name)] = value; }
		public float GetFloat(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) ? (float)v : 0f; }
		public bool GetBool(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) && (bool)v; }
		public int GetInteger(string name) { object v; return _parameters.TryGetValue(StringToHash(name), out v) ? (int)v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return At(layer).current; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { return At(layer).next; }
		public bool IsInTransition(int layer) { return At(layer).inTransition; }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer) { return At(layer).transition; }

		static AnimatorStateInfo State(string tag, float length)
		{
			return new AnimatorStateInfo { _tagHash = StringToHash(tag), _nameHash = StringToHash(tag), _length = length };
		}

		/// <summary>Host: the layer plays a state with this tag and length from its start.</summary>
		public void SetState(int layer, string tag, float length)
		{
			Layer l = At(layer);
			l.current = State(tag, length);
			l.inTransition = false;
		}

		/// <summary>Host: the layer begins a transition of this user name toward a new state.</summary>
		public void StartTransition(int layer, string userName, string nextTag, float nextLength)
		{
			Layer l = At(layer);
			l.inTransition = true;
			l.transition = new AnimatorTransitionInfo { _userNameHash = StringToHash(userName) };
			l.next = State(nextTag, nextLength);
		}

		/// <summary>Host: the transition ends and its next state becomes the current one.</summary>
		public void EndTransition(int layer)
		{
			Layer l = At(layer);
			if (!l.inTransition) return;
			l.current = l.next;
			l.next = new AnimatorStateInfo();
			l.inTransition = false;
		}

		internal void Advance(float deltaTime)
		{
			if (!enabled || runtimeAnimatorController == null) return;
			foreach (Layer l in Layers)
			{
				if (l.current._length > 0f) l.current._normalizedTime += deltaTime * speed / l.current._length;
				if (l.inTransition && l.next._length > 0f) l.next._normalizedTime += deltaTime * speed / l.next._length;
			}
		}
	}
}
