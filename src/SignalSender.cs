/*
 * Holds the receivers that a `MonoBehaviour` fires. Receivers with a nonzero delay run as
 * coroutines on the sender, and the rest are sent at once. With `onlyOnce`, every call after the
 * first one that reaches the receivers does nothing.
 */
using UnityEngine;

[System.Serializable]
public class SignalSender
{
	public bool onlyOnce;
	public ReceiverItem[] receivers;
	private bool hasFired = false;

	public void SendSignals(MonoBehaviour sender)
	{
		// Returning here leaves `hasFired` unset, so an `onlyOnce` sender can still fire once
		// receivers are assigned.
		if (receivers == null)
			return;
		
		if (!hasFired || !onlyOnce)
		{
			for (int i=0; i<receivers.Length; ++i)
			{
				// The coroutine belongs to the sender, so it stops if the sender is destroyed or
				// its GameObject is deactivated.
				if (receivers[i].delay != 0f)
				{
					// Wait for a float before sending the signals
					sender.StartCoroutine(receivers[i].SendWithDelay(sender));
				}
				else
				{
					receivers[i].SendSignalsImmediate(sender);
				}
			}
			hasFired = true;
		}
	}
}
