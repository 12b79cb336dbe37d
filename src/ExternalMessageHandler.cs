using UnityEngine;

/// <summary>
/// Talks to the page hosting the game: an alert goes out through Application.ExternalCall, and the
/// page's answer comes back as a message (OnAlertAccepted or OnAlertRefused) that runs the
/// matching callback.
/// </summary>
public class ExternalMessageHandler : MonoBehaviour
{
	public static ExternalMessageHandler Instance = null;

	/// <summary>
	/// One button of an alert: its caption and what it does. A null name leaves the button out.
	/// </summary>
	public class AlertButton
	{
		public UserNotificationCallback callback;
		public string name;
	}

	public AlertButton userNotificationCallback_accept = new AlertButton();
	public AlertButton userNotificationCallback_refuse = new AlertButton();

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void ShowAlert(string title, string text)
	{
		Application.ExternalCall("ShowAlert", title, text, userNotificationCallback_accept.name, userNotificationCallback_refuse.name);
	}

	/// <summary>
	/// Asks the page to bring the player online.
	/// </summary>
	public static void OnConnectRequestMessage()
	{
		Application.ExternalCall("ConnectRequest");
	}

	void OnAlertAccepted()
	{
		Answer(userNotificationCallback_accept);
	}

	void OnAlertRefused()
	{
		Answer(userNotificationCallback_refuse);
	}

	private void Answer(AlertButton button)
	{
		if (button.callback != null)
		{
			button.callback();
		}
	}
}
