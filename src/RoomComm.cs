/*
 * Builds and sends client packets for the room server. Each method creates a packet for one
 * protocol code, pushes its arguments in a fixed order and hands it to the network manager. It
 * also wraps connect and disconnect and lets callers set the disconnect callback. Callers such as
 * the connect helper and the chat code use it once a connection is up.
 */
using UnityEngine;

using FreeNet;

public class RoomComm : MonoBehaviour
{
    /// <summary>
    /// Both fields are assigned in the scene; the connect helper reads them directly to poll the
    /// link state and the init flag.
    /// </summary>
    public CNetworkManager netManager;
    public RoomMessageHandler msgHandler;

    void Start()
    {
        Init();
    }

    public void Init()
    {
    }

    public void Connect()
    {
        netManager.connect();
    }

    public void Disconnect()
    {
        Debug.Log("client called disconnect ");
        netManager.disconnected();
    }

    public void setOnDisconnected ( UnityEngine.Events.UnityAction onDisconnected )
    {
        netManager.onDisconnected = onDisconnected;
    }


    /// <summary>
    /// Fields are pushed in the order id, name, nick, then coin as a 64-bit integer; changing the
    /// order changes the packet layout.
    /// </summary>
    public void sendInit(string id, string name, string nick, long coin)
    {
        // 패킷을 만든다.
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.USER_INIT);
        msg.push(id);
        msg.push(name);
        msg.push(nick);
        msg.push_int64(coin);

        // The flag is cleared before sending, so the connect helper's wait ends only when the
        // handler sets it again for this init.
        this.msgHandler.userInitialized = false;

        // 패킷을 블록에 인큐잉 시켜 다른 스레드에서 전송하 ㄹ수 있도록 한다.
        netManager.send(msg);
    }


    /// <summary>
    /// These overloads send a bare code, a code with one int, or a code with one string.
    /// </summary>
    public void Send ( LormeTec.PROTOCOL p )
    {
        netManager.send (  CPacket.create((short)p ) );
    }

    public void Send ( LormeTec.PROTOCOL p, int param )
    {
        CPacket msg = CPacket.create((short)p);
        msg.push(param);
        netManager.send(msg);
    }

    public void Send ( LormeTec.PROTOCOL p, string param )
    {
        CPacket msg = CPacket.create((short)p);
        msg.push(param);
        netManager.send ( msg );
    }

    /// <summary>
    /// This request carries no arguments, unlike the public and private variants, which carry a
    /// room id.
    /// </summary>
    public void EnterRoom()
    {
        // 패킷을 만든다.
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.ENTER_GAME_ROOM_REQ);

        // 패킷을 블록에 인큐잉 시켜 다른 스레드에서 전송하 ㄹ수 있도록 한다.
        netManager.send(msg);
    }

    public void EnterPublicRoom ( string roomUID )
    {
        // 패킷을 만든다.
        CPacket msg = CPacket.create ( (short)LormeTec.PROTOCOL.ENTER_PUBLIC_ROOM );
        msg.push ( roomUID );
        // 패킷을 블록에 인큐잉 시켜 다른 스레드에서 전송하 ㄹ수 있도록 한다.
        netManager.send(msg);
    }

    /// <summary>
    /// tableBet comes from PrivateRoomBankSize when the connect helper opens a private room.
    /// </summary>
    public void CreatePrivateRoom ( int tableBet )
    {
        // 패킷을 만든다.
        CPacket msg = CPacket.create ( (short)LormeTec.PROTOCOL.CREATE_PRIVATE_ROOM );
        msg.push ( tableBet );
        // 패킷을 블록에 인큐잉 시켜 다른 스레드에서 전송하 ㄹ수 있도록 한다.
        netManager.send(msg);
    }

    public void EnterPrivateRoom ( string roomUID )
    {
        // 패킷을 만든다.
        CPacket msg = CPacket.create ( (short)LormeTec.PROTOCOL.ENTER_PRIVATE_ROOM );
        msg.push ( roomUID );
        // 패킷을 블록에 인큐잉 시켜 다른 스레드에서 전송하 ㄹ수 있도록 한다.
        netManager.send(msg);
    }

    public void RequestRoomInfo()
    {
        // 패킷을 만든다.
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.GET_ROOM_INFO);

        // 패킷을 블록에 인큐잉 시켜 다른 스레드에서 전송하 ㄹ수 있도록 한다.
        netManager.send(msg);
    }




    /// <summary>
    /// sendStartGame and sendNextGame both send bare codes; the second goes through the Send
    /// helper.
    /// </summary>
    public void sendStartGame ( ) {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.GAME_START);
        netManager.send(msg);
    }

    public void sendNextGame ( ) {
        Send ( LormeTec.PROTOCOL.START_NEXT_GAME );
    }

    /// <summary>
    /// Carries both the chat and the emoticon strings built by the chat code, with the seat first.
    /// </summary>
    public void sendUserMessage ( string chat )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.SEND_ROOM_MESSAGE_REQ);
        msg.push(chat);
        netManager.send(msg);
    }


    /// <summary>
    /// Dealer and player bets each carry one int amount, under different protocol codes.
    /// </summary>
    public void sendDealerBet ( int dealerBet )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.DEALER_BATTING);
        msg.push(dealerBet);

        netManager.send(msg);
    }

    public void sendPlayerBet ( int betting )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.USER_BATTING);
        msg.push(betting);

        netManager.send(msg);
    }
    /// <summary>
    /// Card indexes 0, 1 and 2 select the first, second and third card requests; any other index
    /// sends nothing.
    /// </summary>
    public void requestCard ( int cardnumber )
    {
        LormeTec.PROTOCOL proto;
        switch (cardnumber)
        {
        case 0:
            proto = LormeTec.PROTOCOL.CALL_FIRST_CARD;
            break;
        case 1:
            proto = LormeTec.PROTOCOL.CALL_SECOND_CARD;
            break;
        case 2:
            proto = LormeTec.PROTOCOL.CALL_THIRD_CARD;
            break;
        default:
            return;
        }
        CPacket msg = CPacket.create((short)proto);
        netManager.send(msg);
    }

    /// <summary>
    /// Uses the same mapping to report a card as done, and ignores any other index.
    /// </summary>
    public void sendCardDone ( int cardnumber )
    {
        LormeTec.PROTOCOL proto;
        switch (cardnumber)
        {
        case 0:
            proto = LormeTec.PROTOCOL.FIRST_CARD_DONE;
            break;
        case 1:
            proto = LormeTec.PROTOCOL.SECOND_CARD_DONE;
            break;
        case 2:
            proto = LormeTec.PROTOCOL.THIRD_CARD_DONE;
            break;
        default:
            return;
        }
        CPacket msg = CPacket.create((short)proto);
        netManager.send(msg);
    }


    public void sendDealerChoiceReady ( )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.DEALER_CHOICE_READY);
        netManager.send(msg);
    }


    /// <summary>
    /// The caller supplies the protocol code, so any code can be sent here with no arguments.
    /// </summary>
    public void sendDealerChoice( LormeTec.PROTOCOL p )
    {        
        CPacket msg = CPacket.create((short)p);
        netManager.send(msg);

    }

    public void sendDealerChoiceCatch ( int targetSeat )
    {        
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.DEALER_ONE_MATCHING_CHOICE);
        msg.push ( targetSeat );
        netManager.send(msg);
    }

    public void sendThirdCardCheck ( )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.CHECK_THIRD_CARD);
        netManager.send(msg);
    }

    internal void sendResultDone()
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.RESULT_DONE);
        netManager.send(msg);
    }
    public void sendExit ( )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.CALL_EXIT_ROOM);
        netManager.send(msg);
    }

    public void sendExitCancel ( )
    {
        CPacket msg = CPacket.create((short)LormeTec.PROTOCOL.CANCEL_EXIT_ROOM);
        netManager.send(msg);
    }
}
