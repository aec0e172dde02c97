/*
 * Shows a channel number and user count; clicking connects with the row's stored ip, port and
 * level, or, while the reconnect cooldown runs, hands the connect to the re-enter wait popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ListItem_Chanel : MonoBehaviour
{
	public Text text_chaenl;
	public Text text_userCount;
	public string ip { get; set; }
	public int port { get; set; }
	public int level { get; set; }

	public void Bind(int index, int count)
	{
		text_chaenl.text = "Channel " + index;
		text_userCount.text = string.Format("{0:N0}", count);
	}

	public void OnClikc()
	{
		if (ReconnectionTimeCounter.reconnectOk)
		{
			connect();
		}
		else
		{
			UIManager.Instance.ReEnterWait(delegate
			{
				connect();
			});
		}
	}

	private void connect()
	{
		var spinner = FindObjectOfType<WaitSpinner>();
		if (spinner != null)
		{
			spinner.On();
		}
		// Overwrites any earlier ServerDefine settings with public mode and this row's address
		// before the room loads.
		CommOptions.ServerDefine.connectionMode = CommOptions.ConnectionMode.OpenPublic;
		CommOptions.ServerDefine.setAddress(ip);
		CommOptions.ServerDefine.Port = port;
		CommOptions.ServerDefine.Level = level;
		GameManager.Instance.ToRoom();
	}
}
