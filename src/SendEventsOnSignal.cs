/*
 * Resolves a node at the `eventRoot` path, adds an event built from `events` under it, and fires
 * that event when a signal arrives. The event is created lazily on the first `OnSignal` and kept
 * in `_event`. If creation fails, `_event` stays null and the next signal tries again.
 * `onLoadComplete` fires only after the event has been sent.
 */
using UnityEngine;
using Synapse = DeepThought.Synapse;
using System;
using DeepThought;

public class SendEventsOnSignal : MonoBehaviour
{
	public string				eventRoot = "/events";
	public GUIEd_Event[]		events;
	public SignalSender			onLoadComplete;
	
	DeepThought.Neuron			_eventRoot;
	Synapse						_event;
	
	void AddEventsToSystem()
	{
		// Any exception from the lookup is treated the same as a node that was not found.
		try
		{
			_eventRoot = Facades<DeepThoughtRoot>.Instance.getNeuron(eventRoot);
		}
		catch (Exception)
		{
			_eventRoot = null;
		}
		
		if (_eventRoot == null)
		{
			Debug.LogWarning("Could not find event root at : " + eventRoot);
			return;
		}
		
		// `name` is the GameObject's name, so the event is identified by the object carrying this
		// component.
		string eventXml = GUIEd_Event.GetEventXml(name, events);
		// The `as` cast gives null when `add` returns something that is not a `Synapse`, which
		// leads to the warning below.
		_event = _eventRoot.add(eventXml, null) as Synapse;
		
		if (_event == null)
		{
			Debug.LogWarning("Could not create event at " + eventRoot + " with following xml string:");
			Debug.Log(eventXml);
			return;
		}
	}
	
	void OnSignal()
	{
		// A failed creation leaves `_event` null, so each later signal retries the lookup and the
		// add.
		if (_event == null)
		{
			AddEventsToSystem();
		}

		if (_event == null)
		{
			Debug.LogWarning("Could not call event " + name);
			return;
		}
		
		_event.Send();
		
		// This is reached only after a successful `Send`, so a failed event never fires the
		// completion signals.
		onLoadComplete.SendSignals(this);
	}
}
