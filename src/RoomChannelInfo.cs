/*
 * Singleton that holds the latest server channel list and sends the player to a room. tryEnterRoom
 * and tryCreatePrivateRoom start coroutines that clear channelInfoReady, ask ProcessManager for
 * channel info with a callback, then wait until setList parses the JSON and raises the flag. For a
 * private room, createPrivateRoom picks the least crowded channel whose table bet is PrivateBank.
 * For a public room, setConnectionInfoAuto filters channels by bet and opens the channel list
 * popup. Both paths fall back to the default address when no channel fits. Connection settings go
 * into the static CommOptions.ServerDefine before GameManager loads the room.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;

public class RoomChannelInfo : MonoBehaviour {
	/// <summary>
	/// Set to the first instance in Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static RoomChannelInfo instance = null;

	//지연테스트
	public Toggle debugToggle;
	public InputField debugInput;

	private const int MaxUserPerChannel = 40;
	/// <summary>
	/// table_bet value that marks a channel as usable for private rooms in createPrivateRoom.
	/// </summary>
	private const int PrivateBank = 200;
	private List<ChannelInfo> infoList;
	/// <summary>
	/// Gate the coroutines wait on: cleared before each channel request and set by setList, even
	/// when parsing fails, so a waiting coroutine always resumes once setList runs.
	/// </summary>
	private bool channelInfoReady = false;
	/// <summary>
	/// One server channel. user_count is read from the "user_num" key and table_bet from
	/// "table_batt".
	/// </summary>
	public class ChannelInfo
	{
		public int idx { get; set; }
		public string ip { get; set; }
		public int port { get; set; }
		public int user_count { get; set; }
		public int table_bet { get; set; }
		public int status { get; set; }
	}

	private void Awake ()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			// Return early so the duplicate does not hide the debug controls of the surviving
			// instance.
			return;
		}

		if(debugToggle != null)
		{
			debugToggle.gameObject.SetActive(false);
		}

		if(debugInput != null)
		{
			debugInput.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Replaces the list contents in place. If a node throws, the entries parsed before it stay in
	/// the list, and the ready flag is still raised.
	/// </summary>
	public void setList(JSONArray list) {
		if (infoList == null) {
			infoList = new List<ChannelInfo>();
		}

		infoList.Clear ();
		try{
			foreach (JSONNode node in list)
			{
				ChannelInfo info = new ChannelInfo ();
				info.idx = node["idx"].AsInt;
				info.ip = node["ip"];
				info.port = node["port"].AsInt;
				info.user_count = node["user_num"].AsInt;
				info.table_bet = node["table_batt"].AsInt;
				info.status = node["status"].AsInt;
				infoList.Add(info);
			}
		}
		catch {
			Debug.LogError("error while parsing room channel info !");
			channelInfoReady = true;
			return;
		}
		channelInfoReady = true;
	}

	/// <summary>
	/// private 테이블 중 가장 비어 있는 방을 추천
	/// level은 99로 고정.
	/// </summary>
	/// <param name="banksize">Banksize.</param>
	public void tryCreatePrivateRoom(int banksize)
	{
		StartCoroutine (tryCreatePrivateJob (banksize));
	}

	IEnumerator tryCreatePrivateJob(int banksize)
	{
		channelInfoReady = false;
		ProcessManager.Instance.ReqGetRoomChannelInfo (delegate {
			createPrivateRoom(banksize);
		});
		//정보로딩ok
		yield return new WaitUntil (() => (channelInfoReady == true));
		// Runs after setList has raised the ready flag, using the list it just filled.
		createPrivateRoom (banksize);
	}

	/// <summary>
	/// 일단 private는 case 200 만?
	/// </summary>
	/// <param name="banksize">Banksize.</param>
	public void createPrivateRoom(int banksize)
	{
		// Start value above any expected user count. Because the test is strict, ties keep the
		// earlier channel: bets 200 with users 5, 3, 3 select the first channel with 3.
		int minUserCount = 999;
		ChannelInfo selected = null;
		foreach(ChannelInfo info in infoList)
		{
			if(info.table_bet == PrivateBank && info.user_count < minUserCount)
			{
				selected = info;
				minUserCount = info.user_count;
			}
		}

		// Bank size and private mode are set in both branches, so only the address and port depend
		// on whether a channel was found.
		CommOptions.ServerDefine.PrivateRoomBankSize = banksize;
		CommOptions.ServerDefine.connectionMode = CommOptions.ConnectionMode.OpenPrivate;

		// No private channel in the list, including an empty list, falls back to the default
		// address and the private default port.
		if(selected == null)//접속자 정보가 없을 경우 모든 설정을 기본값으로
		{
			CommOptions.ServerDefine.setAddressToDefault();
			CommOptions.ServerDefine.setPortPrivateDefault();

			CommOptions.ServerDefine.Level = 99;
		}
		else
		{
			CommOptions.ServerDefine.Address = selected.ip;
			CommOptions.ServerDefine.Port = selected.port;
			CommOptions.ServerDefine.Level = 99;
		}
		
		GameManager.Instance.ToRoom();
	}

	/// <summary>
	/// 내눈에 보이는 방번호를 입장, banksize에 맞는 입장을 추천
	/// 때문에 입장하는 방에 따라 입장금액, 채팅이 달라진다.
	/// </summary>
	public void tryEnterRoom(int level, int banksize)
	{
		// The user info request goes out at once, while the channel request waits 0.5 seconds
		// inside the coroutine, so the two run side by side.
		StartCoroutine (tryEnterJob (level, banksize));
		// 차단여부 확인 및 포인트 조회
		ProcessManager.Instance.ReqGetUserInfo(USER.MyInfo.accountId);
	}

	IEnumerator tryEnterJob(int level, int banksize)
	{
		yield return new WaitForSeconds(0.5f);
		channelInfoReady = false;
		ProcessManager.Instance.ReqGetRoomChannelInfo (delegate {
			enterRoomNormal(level);
		});
		//정보로딩ok
		yield return new WaitUntil (() => (channelInfoReady == true));
		// banksize becomes the table bet filter, so only channels with exactly that bet appear in
		// the popup.
		setConnectionInfoAuto(level, banksize);
	}

	/// <summary>
	/// Enters with the default address and a port chosen by level, without consulting the channel
	/// list.
	/// </summary>
	public void enterRoomNormal(int level)
	{
		setConnectionInfoDefault (level);
		GameManager.Instance.ToRoom ();
	}
	//채널내 유저소팅
	int compare1(ChannelInfo x, ChannelInfo y)
	{
		if(x.user_count!=0 && y.user_count!=0)//둘다 유저가 있으면 일반정렬
		{
			if(x.user_count<y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		else//하나라도 0이면 후순위로
		{
			if(x.user_count==0)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
	}
	
	int compare8(ChannelInfo x, ChannelInfo y)
	{
		if(x.user_count<8 && y.user_count<8)//둘다 8미만이면 역순으로 
		{
			if(x.user_count>y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		else//하나라도 8이상이면 일반정렬
		{
			if(x.user_count<y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
	}
	
	int compare16(ChannelInfo x, ChannelInfo y)
	{
		if(x.user_count<16 && y.user_count<16)
		{
			if(x.user_count>y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		else
		{
			if(x.user_count<y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
	}
	
	int compare24(ChannelInfo x, ChannelInfo y)
	{
		if(x.user_count<24 && y.user_count<24)
		{
			if(x.user_count>y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		else
		{
			if(x.user_count<y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
	}
	
	int compare32(ChannelInfo x, ChannelInfo y)
	{
		if(x.user_count<32 && y.user_count<32)
		{
			if(x.user_count>y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
		else
		{
			if(x.user_count<y.user_count)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}
	}

	public void setConnectionInfoAuto(int level, int tablebetStart)
	{
		// With no channel data, this sets the default connection settings but opens no popup and
		// does not call ToRoom.
		if (infoList == null || infoList.Count == 0)
		{
			setConnectionInfoDefault(level);
			return;
		}
		List<ChannelInfo> channelList = new List<ChannelInfo>();
		int userCountOver16Count = 0;
		int emptyCount = 0;
		int userCount1 = 0;
		int userCount8 = 0;
		int userCount16 = 0;
		int userCount24 = 0;
		int userCount32 = 0;
		
		foreach (ChannelInfo info in infoList)
		{
			// Exact match only. A tablebetStart of 100 shows no channel whose bet is 200.
			if(info.table_bet == tablebetStart)
			{
				channelList.Add(info);
				int userCount = info.user_count;
				
				if(userCount == 0)
				{
					emptyCount++;
				}
				if(userCount > 0)
				{
					if(userCount < 4)
					{
						userCount1 ++;
					}
					if(userCount < 8)
					{
						userCount8 ++;
					}
					if(userCount < 16)
					{
						userCount16 ++;
					}
					if(userCount < 24)
					{
						userCount24 ++;
					}
					if(userCount < 32)
					{
						userCount32 ++;
					}
				}
				if(userCount >= 16)
				{
					userCountOver16Count++;
				}
			}
		}
		// The popup gets the matching channels in server order; an empty list is still passed when
		// nothing matches.
		UIManager.Instance.Chanel(channelList, level);
	}

	/// <summary>
	/// Public mode, default address, port derived from level by ServerDefine.setPort.
	/// </summary>
	public void setConnectionInfoDefault(int level) 
	{
		CommOptions.ServerDefine.connectionMode = CommOptions.ConnectionMode.OpenPublic;
		CommOptions.ServerDefine.setAddressToDefault();
		CommOptions.ServerDefine.setPort(level);
		CommOptions.ServerDefine.Level = level;
	}
}
