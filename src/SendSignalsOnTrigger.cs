/*
 * Fires its signals when a collider on the named layer enters this trigger; colliders on any other
 * layer are ignored.
 */
using UnityEngine;

public class SendSignalsOnTrigger : MonoBehaviour
{
	public SignalSender signals;
	public string layer;
	int _layer;
	
	void Awake()
	{
		// `NameToLayer` returns -1 for an unknown name, and no collider's layer equals -1.
		_layer = LayerMask.NameToLayer(layer);
	}
	
	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.layer != _layer)
			return;
		
		signals.SendSignals(this);
	}
}
