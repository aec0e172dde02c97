using UnityEngine;
using SimpleJSON;

// The receiver of the push service (GCM). The phone's push plug-in reaches it as a SendMessage to this
// object with a string: OnRegistered with the id this device is registered under (sent as gcm_key at login),
// OnMessage with a push's JSON. An invitation push carries what DBComm.InviteRoom sends
// (From, To, room_id, channel, coin, from_name) and opens the invitation popup (only in the lobby).
public class AndroidManager : MonoBehaviour
{
	public static AndroidManager instance;

	public string regId = string.Empty;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void OnRegistered(string registrationId)
	{
		Debug.Log("GCM registered : " + registrationId);
		regId = registrationId;
	}

	public void OnMessage(string message)
	{
		Debug.Log("GCM message : " + message);

		JSONNode node;
		try
		{
			node = JSON.Parse(message);
		}
		catch (System.FormatException)
		{
			node = null;
		}

		if (node == null || string.IsNullOrEmpty(node["room_id"].Value))
			return;

		UIManager.Instance.Invite(node["channel"].AsInt, node["room_id"].Value, node["coin"].AsInt, node["from_name"].Value);
	}
}
