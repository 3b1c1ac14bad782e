// Stand-in for the push-notification plug-in (global namespace): there is no push service here, so
// each tag and notification is logged and nothing is delivered.
using System.Globalization;
using UnityEngine;

public static class PushNotifications
{
	public static void SendTag(string key, string value)
	{
		Debug.Log("PushNotifications.SendTag " + key + "=" + value);
	}

	public static void Send(string text, float delaySeconds)
	{
		Debug.Log("PushNotifications.Send '" + text + "' in " + delaySeconds.ToString(CultureInfo.InvariantCulture) + " s");
	}
}
