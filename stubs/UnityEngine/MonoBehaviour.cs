// Stand-in for the game engine's script base class and its coroutines: iterators resumed once a
// frame, WaitForSeconds on scaled game time, and coroutines started by name stoppable by name.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken;
		internal bool _started;
		internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			return StartCoroutine(routine, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			_coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._methodName == methodName) c.Stop();
			}
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in _coroutines.ToArray()) c.Stop();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly string _methodName;
		double _resumeAt = -1;
		Coroutine _waitFor;
		internal bool _done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			_owner = owner;
			_stack.Push(routine);
			_methodName = methodName;
		}

		internal void Stop()
		{
			_done = true;
			_owner._coroutines.Remove(this);
		}

		internal bool Ready
		{
			get
			{
				if (_waitFor != null && !_waitFor._done) return false;
				return _resumeAt < 0 || Time._time >= _resumeAt - 1e-6;
			}
		}

		// Runs the routine to its next yield.
		internal void Step()
		{
			_waitFor = null;
			_resumeAt = -1;
			while (!_done)
			{
				IEnumerator top = _stack.Peek();
				if (!top.MoveNext())
				{
					_stack.Pop();
					if (_stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object y = top.Current;
				if (y is WaitForSeconds) _resumeAt = Time._time + ((WaitForSeconds)y)._seconds;
				else if (y is Coroutine) _waitFor = (Coroutine)y;
				else if (y is IEnumerator)
				{
					_stack.Push((IEnumerator)y);
					continue;
				}
				return;
			}
		}
	}
}
