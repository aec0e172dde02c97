/*
 * Holds process-wide connection settings and wire keys. Static fields choose the server address,
 * port and room-entry mode before a connection is made, and web lookup URLs are built from a base
 * URL on each read. Constant strings name fields in server data. Timing constants set the
 * connection, turn and keep-alive limits that other components use.
 */
using UnityEngine;

namespace CommOptions
{
	/// <summary>
	/// One user's profile as filled in by the web lookups; the strings start empty and coin starts
	/// at zero.
	/// </summary>
	public class SingleUserInfo
	{
		public string userName = string.Empty;
		public string accout_id = string.Empty;
		public string picture = string.Empty;
		public long coin;
	}

	public class ServerDefine
	{
		public static string AddressDefault	= "203.0.113.10";
		/// <summary>
		/// Address starts equal to the default, and setAddressToDefault restores it after
		/// setAddress has changed it.
		/// </summary>
		public static string Address	= AddressDefault;

		public static void setAddressToDefault()
		{
			Address = AddressDefault;
		}

		public static void setAddress ( string newAddress ) {
			Address = newAddress;
		}

		/// <summary>
		/// Each URL property concatenates when it is read, so a change to the base URL shows on the
		/// next read.
		/// </summary>
		public static string DBAddr_Jackpot
		{
			get{ return ProcessManager.WEB_URL + "jackpot/jackpot/get_jackpot"; }
		}


		public static string DBAddr_Userinfo
		{
			get{
				return ProcessManager.WEB_URL + "Game/userinit/user_who"; }
		}

		public static string DBAddr_FriendList
		{
			get{ return ProcessManager.WEB_URL + "friend/friends/friends_view_list"; }
		}


		public static string DBAddr_InviteRoom
		{
			get{ return ProcessManager.WEB_URL + "Room/room/mbox_invite"; }
		}

		/// <summary>
		/// Public room ports indexed by room level, six levels numbered 0 to 5.
		/// </summary>
		public static int[] Ports = {
			10023, 11023, 12023, 13023, 14023, 15023
		};

		public static int PrivatePortDefault = 19923;

		/// <summary>
		/// Out-of-range levels fall back to index 0: level 3 gives 13023, while level 7 or -1 gives
		/// 10023.
		/// </summary>
		static int getPort ( int level ) {
			if (level < 0 || level >= Ports.Length)
				level = 0;
			return Ports [level];
		}

		/// <summary>
		/// Port stays 0 until setPort or setPortPrivateDefault runs; the connect routine treats 0
		/// as unset and picks level 0.
		/// </summary>
		public static int Port { get; set; }
		public static void setPort ( int level ) {
			
			Port = getPort ( level );
			Debug.Log ( "setting port to room level " + level);
		}

		public static void setPortPrivateDefault()
		{
			Port = PrivatePortDefault;
			Debug.Log ( "setting port to private " + Port);
		}

		/// <summary>
		/// Only the two invite modes read targetRoomId, and PrivateRoomBankSize is read only when a
		/// private room is opened.
		/// </summary>
		public static string targetRoomId { get; set; }

		public static ConnectionMode connectionMode { get; set; }


		public static int PrivateRoomBankSize { get; set; }


		/// <summary>
		/// Error codes the server reports on room entry; the connect helper maps each one to a
		/// localized message.
		/// </summary>
		public const int CONNECT_ERROR_BLOCK		= 402;
		public const int CONNECT_ERROR_NOSEAT		= 404;
		public const int CONNECT_ERROR_NOROOM		= 406;
		public const int CONNECT_ERROR_DUPLICATE		= 408;

		public const float WaitTime_ConnectTimeout = 5.0f;
		public const float WaitTime_ConnectDelay = 1.0f;
		public const int WaitTime_Betting		= 10;
		public const int WaitTime_PlayerChoice	= 8;
		public const int WaitTime_DealerChoiceBase	= 8;
		/// <summary>
		/// The player count is not used, so the result is always 8 seconds.
		/// </summary>
		public static int WaitTime_DealerChoice ( int playingUsers ) { return WaitTime_DealerChoiceBase; }
		public const int WaitTime_CardConfirm	= 10;
		/// <summary>
		/// Here too the count is ignored, and 16 is returned.
		/// </summary>
		public static int WaitTime_DealerChoiceOther( int playingUsers ) { return 16; }
		public static int WaitTime_PlayerChoiceOther { get { return 18; } }
		public const int WaitTime_DealerChoiceForOne = 1;

		public const float DelayTime_JackpotEnd	= 1.0f;

		public const float WaitTime_ReconnectionBlock_Long = 10.0f;
		public const float WaitTime_ReconnectionBlock_Short = 5.0f;

		/// <summary>
		/// A keep-alive packet is expected every 10 seconds; the keeper marks the link as slow
		/// after 10.5 seconds of silence and disconnects after 20.
		/// </summary>
		public const float WaitTime_KeepAlive = 20;
		public const float Interval_KeepAlive = 10;

		/// <summary>
		/// Level also selects the loading-screen artwork: 0, 1 and 99 use the first set, 2 and 3
		/// the second, and 4 and 5 the third.
		/// </summary>
		public static int Level{ get; set; }
	}


	/// <summary>
	/// Field names used in room, player and result data, plus the round-state strings; the struct
	/// only groups these constants.
	/// </summary>
	public struct CommKeys {
		public const string RoomSerial = "room_serial";

		public const string RoomInfoTableBetStart	= "tab_std";
		public const string RoomInfoTableBetNow	= "tab";
		public const string RoomInfoDealerPos		= "dea_po";
		public const string RoomInfoWarningCount	= "war_co";
		public const string RoomInfoPlayer = "players";
		public const string RoomInfoPPos				= "pos";
		public const string RoomInfoPUID				= "uid";
		public const string RoomInfoPDealer				= "is_d";
		public const string RoomInfoPName				= "name";
		public const string RoomInfoPMoney				= "coin";
		public const string RoomInfoPWait				= "wait";


		public const string PlayersInfo = "players";
		public const string Id	= "user_uid";			// 아이디 [ 스트링 ]
		public const string Name = "user_name";			// 이름 [ 스트링 ]
		public const string SeatIndex= "user_position";		// 자리 번호 [ 인트형 ]
		public const string MoneyHave = "coin";			// 현재 소유 칩 숫자 [ 이트형 ]
		public const string IsDealer = "is_dealer";		// 딜러인지 여부 [ 1/0 ]
		public const string DealerIndex = "dealer_position";		// 딜러리스팅 [ 배열 ]

		public const string Data = "data";

		public const string ResultUser = "user";
		public const string ResultDealer = "dealer";

		public const string ResultUID = "uid";
		public const string ResultSeat = "seat";
		public const string ResultWin = "result";
		public const string ResultBet = "bet";
		public const string ResultCard = "card";
		public const string ResultMoney = "money";
		public const string ResultDealerBet = "dealerbet";


		public static string playerId = "playerid";


		public static string[] PlayerResult_Card = { "card1", "card2", "card3" };
		public const string PlayerResult_Cards = "cards";
		public const string CardShape = "card_pa";
		public const string CardNumber = "card_va";
		public const string PlayerResultWinning= "result";
		public const string WIN = "win";
		public const string LOSE = "lose";

		public const string ROUND_CONTINUE = "CONTINUE_GAME";
		public const string ROUND_WARNING = "DEALER_THREE";
		public const string ROUND_NEW = "NEW_GAME";
	}
}
