/*
 * Fires its signals once in `Awake`, with itself as sender for any delayed receivers.
 */
using UnityEngine;

public class SendSignalsOnAwake : MonoBehaviour
{	
	public SignalSender signals;
	
	void Awake()
	{
		signals.SendSignals(this);
	}
}
