using System.Collections.Generic;
using GlobalDefines;
using UnityEngine;

/// <summary>
/// Lazily created singleton that keeps actor objects per CLASS for reuse. A free actor is one with
/// no id; objects destroyed by a level change stay in the lists but are skipped.
/// </summary>
public class ActorPool
{
	static private ActorPool _instance = null;

	private Dictionary<CLASS, List<Actor>> _actors = new Dictionary<CLASS, List<Actor>>();

	static public ActorPool _pInstance
	{
		get
		{
			if (_instance == null)
				_instance = new ActorPool();

			return _instance;
		}
	}

	private ActorPool()
	{
	}

	/// <summary>
	/// A free actor of the class, or a new one; either way inactive, for Actor.CreateActor to set up.
	/// </summary>
	public Actor GetActorOfType(CLASS classType)
	{
		List<Actor> list;
		if (!_actors.TryGetValue(classType, out list))
		{
			list = new List<Actor>();
			_actors.Add(classType, list);
		}

		foreach (Actor actor in list)
		{
			if (actor != null && actor._pIdActor == GameDefines._cInvalidId)
				return actor;
		}

		GameObject obj = new GameObject("Actor_" + classType);
		obj.SetActive(false);
		Actor newActor = obj.AddComponent<Actor>();
		list.Add(newActor);
		return newActor;
	}

	/// <summary>
	/// Frees the actor of the class with this id: it leaves its squad and its character goes back
	/// to the CharacterPool.
	/// </summary>
	public void FreeActorOfType(CLASS classType, int idActor)
	{
		List<Actor> list;
		if (_actors.TryGetValue(classType, out list))
		{
			foreach (Actor actor in list)
			{
				if (actor != null && actor._pIdActor == idActor)
				{
					actor.Free();
					return;
				}
			}
		}
		Debug.LogWarning("ActorPool::FreeActorOfType - no " + classType + " actor with id " + idActor);
	}
}
