/*
 * Dispatches server packets for the game room. Start registers this handler as
 * roomComm.netManager.message_receiver. For each packet, on_recv reads the protocol id, logs it,
 * updates the status text and notifies netKeeper, then pops that protocol's payload and forwards
 * it to playManager or connector. Many protocols are accepted without any action. playManager must
 * be supplied through setPlayManager before any packet that uses it arrives.
 */
using UnityEngine;
using FreeNet;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using LormeTec;


public class RoomMessageHandler : MonoBehaviour
{
	public ConnectHelper connector;

	public RoomComm roomComm;
	private PlayManager playManager;
	public NetKeeper netKeeper;

    /// <summary>
    /// Counts received packets and is pre-incremented, so the first packet is logged and shown as
    /// 1.
    /// </summary>
    private int returncounter = 0;

    void Start()
    {
		// roomComm and its netManager must be assigned before Start, or this line throws.
		this.roomComm.netManager.message_receiver = this;

        Debug.Log("# init - RoomMessageHandler - Room Message Handler registered to NetManager.message_receiver..");
    }

	public void setPlayManager(PlayManager target)
	{
		Debug.Log("# init - RoomMessageHandler - Room Message Handler sets Play Manager..");
		playManager = target;
	}

	/// <summary>
	/// Set to true on USER_INIT_DONE, and nothing here resets it.
	/// </summary>
	public bool userInitialized
	{
		get;
		set;
	}

	public void printServerState(string msg)
	{
		// The object is looked up by name on every call and skipped when missing, but it must
		// carry a Text component.
		GameObject go = GameObject.Find("ServerStatusView");
		if (go != null) {
			go.GetComponent<Text>().text = msg;
		}
	}

	void on_recv(CPacket msg)
    {
        // The id must be popped before any payload field, and each case then pops its fields in a
        // fixed order.
        short protocol_id = msg.pop_protocol_id();
		PROTOCOL protocol = (PROTOCOL)protocol_id;

		Debug.Log (string.Format("from server <<< - - - - - {0} : {1} ({2} time : {3})", ++returncounter, protocol.ToString (), protocol_id , Time.realtimeSinceStartup ));

		// Chat packets are left out of the debug view, which is also skipped when it is absent.
		if(protocol!=PROTOCOL.SEND_ROOM_MESSAGE_REQ) {
			if(debugview.view !=null)
				debugview.view.put ("<<< --- recieve : [" + protocol + "]" );
		}

		// Room info updates are kept off the status text.
		if(protocol != PROTOCOL.GET_ROOM_INFO)
			printServerState (string.Format ("({0}) {1}",returncounter, protocol.ToString ()));

		// Runs for every packet before dispatch, including packets with no handler below.
		netKeeper.OnKeepPacket ();

        switch ((PROTOCOL)protocol_id)
        {
		case PROTOCOL.USER_INIT:
	
			break;
		case PROTOCOL.USER_INIT_DONE:
			// 전송처리 완료.
			userInitialized = true;			
			// Until room entry, disconnects go to the connector, and ENTER_GAME_ROOM_DONE switches
			// them to playManager.
			roomComm.setOnDisconnected (connector.onDisconnected);
			break;
		case PROTOCOL.ROOM_REMOVED:
			
			break;
		case PROTOCOL.ENTER_GAME_ROOM_REQ:
			
			break;
		case PROTOCOL.EXIT_GAME_ROOM_REQ:
			
			break;
		case PROTOCOL.CREATE_GAME_ROOM_REQ:
			
			break;
		case PROTOCOL.ENTER_GAME_ROOM_DONE:
			
			// 입장했다. 현재 배팅액수.
			roomComm.setOnDisconnected (playManager.onDisconnected);

			// This packet carries one int32, the betting price.
			int bettingPrice = msg.pop_int32();
			Debug.Log ("enter room done : " + bettingPrice);

			playManager.onEnterRoom (bettingPrice);
			// The connector UI is hidden only after playManager has been told of the entry.
			connector.gameObject.SetActive(false);
			break;
		case PROTOCOL.ENTER_ROOM_ERROR:
			
            int errorCode = msg.pop_int32();
			connector.onErrorCode (errorCode);
			break;
		case PROTOCOL.WAIT_GAME_END:
			
			playManager.setWaiting (true);
			break;
		case PROTOCOL.WAIT_GAME_USER:
			
			playManager.showWaitingUserMessage (true);
			playManager.resetAll ();
			break;
		case PROTOCOL.KEEP_ALIVE:
			
            // Echoed straight back with no payload.
            roomComm.Send(PROTOCOL.KEEP_ALIVE);	
			break;
		case PROTOCOL.SEND_ROOM_MESSAGE_REQ:
			
			
			string chatting = msg.pop_string ();
			Debug.Log ("room message :" + chatting);

			playManager.outChat (chatting);
			break;
		case PROTOCOL.SEND_ALL_MESSAGE_REQ:
			
			break;
		case PROTOCOL.GET_ROOM_LIST:
			
			break;
		case PROTOCOL.USER_LIST:
			
			break;
		case PROTOCOL.USER_INFO:
			
			break;
		case PROTOCOL.GAME_OVER:
			
			break;
		case PROTOCOL.ENTER_GAME:
			
			break;
		case PROTOCOL.GET_GAME_ROOM_POSITION:
			
			break;
		case PROTOCOL.GAME_ROOM_POSITION:
			
			break;
		case PROTOCOL.GET_USER_INFO:
			
			break;
		case PROTOCOL.GET_ROOM_UID:
			
			break;
		case PROTOCOL.ROOM_UID_INFO:
			
			string roomSerial = msg.pop_string ();
			Debug.Log("room info (invite info):" + roomSerial);

            playManager.roomSerial = roomSerial;
			// This flag is set right after the serial is stored.
			playManager.roomSerialSafe = true;
			break;
		case PROTOCOL.GET_ROOM_INFO:
			
			string roomInfo = msg.pop_string ();
			Debug.Log("room info (normal):" + roomInfo);

            playManager.setRoomInfo(roomInfo);
			break;
		case PROTOCOL.ENTER_NEW_USER_INFO:
			
			string newUserInfo = msg.pop_string ();
			Debug.Log("room info (new user):" + newUserInfo);

            playManager.OnEnterNewUser(newUserInfo);
			break;
		case PROTOCOL.EXIT_USER_INFO:
			
			string exitUserInfo = msg.pop_string ();
			Debug.Log("room info (exit user):" + exitUserInfo);

            playManager.OnExitUser(exitUserInfo);
			break;

		case PROTOCOL.WAIT_GAME_START:

			playManager.nowServerDoing = CommOptions.ServerPhase.WaitForPlayersReady;
			playManager.callStartGame (3.0f);
			break;
		case PROTOCOL.GAME_START:

			Debug.Log("****\t\t\tGAME START 받음. 게임을 시작합니다.");
			
			Debug.Log("****\t\t\t플레이어 정보 청소");
            // The per-round reset runs before the room info from this packet is applied.
            playManager.OnStartingNewRound();

			Debug.Log("****\t\t\t룸 정보 다시 설정함.");
			string newRoundRoomInfo = msg.pop_string ();

			playManager.setRoomInfo(newRoundRoomInfo);

			break;
		case PROTOCOL.WAIT_NEXT_GAME:
			playManager.nowServerDoing = CommOptions.ServerPhase.WaitForPlayersReady;
			playManager.onWaitNextGame ();
			break;
		case PROTOCOL.START_NEXT_GAME:
			break;
		case PROTOCOL.DEALER_SELECT:

			// The dealer arrives as a single int32.
			int dealer = msg.pop_int32 ();

			Debug.Log("서버가 알려준 딜러 = "+dealer);
			playManager.setDealer (dealer);
			break;
		case PROTOCOL.WAIT_DEALER_BATTING:

			playManager.startDealerBet ();
			break;
		case PROTOCOL.DEALER_BATTING:
			
			break;
		case PROTOCOL.DEALER_BATTING_DONE:

			int dealerbet = msg.pop_int32 ();
			playManager.setTablebetView (dealerbet);
			break;
		case PROTOCOL.WAIT_USER_BATTING:

			playManager.nowServerDoing = CommOptions.ServerPhase.WaitForPlayersBet;
			playManager.openBetting ();
			break;
		case PROTOCOL.USER_BATTING:


			// The payload is the user string followed by the bet int32, so popping in another
			// order misreads it.
			string bettingUser = msg.pop_string ();
			int userBet = msg.pop_int32 ();
			playManager.setPlayerBettingView (bettingUser, userBet);
			break;
		case PROTOCOL.USER_BATTING_DONE:
			break;
		case PROTOCOL.WAIT_FIRST_CARD:

			// The card stages map to indices 0, 1 and 2 for the first, second and third card, in
			// both waitForCardCall and cardSent.
			playManager.waitForCardCall (0);
			break;
		case PROTOCOL.CALL_FIRST_CARD:
			
			break;
		case PROTOCOL.FIRST_CARD:
			
			string firstCardShape = msg.pop_string ();
			int firstCardNumber = msg.pop_int32 ();
			// Each card packet carries a shape string followed by a number int32.
			playManager.cardSent (0, firstCardShape, firstCardNumber);
			break;
		case PROTOCOL.FIRST_CARD_DONE:
			
			break;
		case PROTOCOL.WAIT_SECOND_CARD:

			playManager.waitForCardCall (1);
			break;
		case PROTOCOL.CALL_SECOND_CARD:
			
			break;
		case PROTOCOL.SECOND_CARD:
			
			string secondCardShape = msg.pop_string ();
			int secondCardNumber = msg.pop_int32 ();
			playManager.cardSent (1, secondCardShape, secondCardNumber);
			break;
		case PROTOCOL.SECOND_CARD_DONE:
			
			break;
		case PROTOCOL.WAIT_THIRD_CARD:

			// Only the third-card stage moves the phase to WaitForPlayersHit.
			playManager.nowServerDoing = CommOptions.ServerPhase.WaitForPlayersHit;
			playManager.waitForCardCall(2);
			break;
		case PROTOCOL.THIRD_CARD:
			
			string thirdCardShape = msg.pop_string ();
			int thirdCardNumber = msg.pop_int32 ();
			playManager.cardSent (2, thirdCardShape, thirdCardNumber);
			break;
		case PROTOCOL.CALL_THIRD_CARD:
			
			break;
		case PROTOCOL.CHECK_THIRD_CARD:
			
			break;
		case PROTOCOL.THIRD_CARD_DONE:
			
			break;
		case PROTOCOL.CARD_DONE:
			
			break;
		case PROTOCOL.ALL_CARD:
			
			// All users' cards arrive as a single string.
			string allcarddata = msg.pop_string();
			playManager.setAllUserCards (allcarddata);
			break;



		case PROTOCOL.DEALER_CHOICE_READY:
			break;
		case PROTOCOL.WAIT_DEALER_CHOICE:
			
			playManager.openDealerChoice();
			break;
		case PROTOCOL.DEALER_ONE_MATCHING_CHOICE:
			
			break;
		case PROTOCOL.DEALER_OPEN_CHOICE:
			
			break;
		case PROTOCOL.DEALER_TURN_DONE:
			break;
		case PROTOCOL.DEALER_AUTO:
			// Pops an int16 and passes true when it is zero.
			playManager.OnDealerAuto(msg.pop_int16()==0);
			break;
		case PROTOCOL.ONE_RESULT:

			string oneResult = msg.pop_string();
			playManager.proccessResultOne(oneResult);
			break;
		case PROTOCOL.RESULT:

			string result = msg.pop_string();
			playManager.proccessResult(result);
			break;
		case PROTOCOL.DEALER_RESULT:

			string dealerResult = msg.pop_string();
			playManager.proccessDealerResult(dealerResult);
			break;
		case PROTOCOL.REQ_JACKPOT:
			

			break;
		case PROTOCOL.JACKPOT_REFUSE:

			// This packet has no payload, and the delay comes from CommOptions.
			playManager.JackpotEnd(CommOptions.ServerDefine.DelayTime_JackpotEnd);
			break;
		case PROTOCOL.JACKPOT_WINNER:

			string jackpotWinData = msg.pop_string ();
			playManager.onJackpotWinner (jackpotWinData);
			break;
		case PROTOCOL.JACKPOT_END:

			break;
		case PROTOCOL.GAME_DONE:
			
			break;
		case PROTOCOL.END:
			
			break;
		case PROTOCOL.CALL_EXIT_ROOM:
			break;
		case PROTOCOL.CANCEL_EXIT_ROOM:
			break;
		case PROTOCOL.EXIT_ROOM_SUCCESS:
			// Returns to the lobby using the short reconnection-block wait from CommOptions.
			playManager.ExitToLobby (true, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Short);
			break;
        // Unknown ids are ignored after the shared logging and the netKeeper notice.
        default:

            break;
        }
    }

    
}
