using System.Collections;
using UnityEngine;

/// <summary>
/// One receiver of a SignalSender: the object to signal, the message it gets and how long to wait
/// before sending it.
/// </summary>
[System.Serializable]
public class ReceiverItem
{
	public GameObject receiver;
	public string action = "OnSignal";
	public float delay;

	public IEnumerator SendWithDelay(MonoBehaviour sender)
	{
		yield return new WaitForSeconds(delay);
		SendSignalsImmediate(sender);
	}

	public void SendSignalsImmediate(MonoBehaviour sender)
	{
		if (receiver == null)
		{
			Debug.LogWarning("ReceiverItem::SendSignalsImmediate - no receiver set on " + sender.name);
			return;
		}
		receiver.SendMessage(action, SendMessageOptions.DontRequireReceiver);
	}
}
