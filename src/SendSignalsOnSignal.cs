/*
 * When `OnSignal` is invoked, fires its own signal list with itself as sender.
 */
using UnityEngine;

public class SendSignalsOnSignal : MonoBehaviour
{
	public SignalSender signals;
	
	void OnSignal()
	{
		signals.SendSignals(this);
	}
}
