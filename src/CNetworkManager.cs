/*
 * Owns the FreeNet connection to the game server. Awake adds the service component and hooks its
 * callbacks, and connect dials the configured address. Incoming packets are forwarded to
 * message_receiver, and status changes are logged with a one-shot disconnect callback. send logs
 * each outgoing protocol id before passing the packet on.
 */
using UnityEngine;
using FreeNetUnity;
using FreeNet;
using UnityEngine.Events;

public class CNetworkManager : MonoBehaviour
{
    CFreeNetUnityService gameserver;

    string received_msg;

    public UnityAction onDisconnected;

    [SerializeField]
    public MonoBehaviour message_receiver;

    void Awake()
    {
        createManager();
    }

    void createManager()
    {

        // connect, send and is_connected use gameserver, so they must not be called before Awake
        // has run.
        received_msg = string.Empty;
        //create net manager
        gameserver = this.gameObject.AddComponent<CFreeNetUnityService>();

        gameserver.appcallback_on_status_changed = on_status_changed;
        gameserver.appcallback_on_message = on_message;
    }

    public void connect()
    {
        Debug.Log("  connecting to " + CommOptions.ServerDefine.Address + " p " + CommOptions.ServerDefine.Port);
        //try gameserver connect
        gameserver.connect(CommOptions.ServerDefine.Address, CommOptions.ServerDefine.Port);

    }

    public void disconnected()
    {
        gameserver.disconnect();
    }

    public bool is_connected()
    {
        return gameserver.is_connected();
    }

    void on_status_changed(NETWORK_EVENT status)
    {
        switch (status)
        {
            //connected to server
            case NETWORK_EVENT.connected:
                {

                    Debug.Log("Network Manager : on connected");
                    received_msg += "on connected\n";
                }
                break;

            //disconnected server
            case NETWORK_EVENT.disconnected:
                {

                    Debug.Log("Network Manager : disconnected");
                    received_msg += "disconnected\n";
                    // Callers must assign onDisconnected again after each disconnect to be
                    // notified of the next one.
                    if (onDisconnected != null)
                    {
                        onDisconnected();
                        onDisconnected = null; //여러번 호출을 막기 위함
                    }

                }
                break;
        }
    }

    void on_message(CPacket msg)
    {
        // Unity's SendMessage looks up the receiver's method named on_recv by name at runtime and
        // calls it with the packet.
        message_receiver.SendMessage("on_recv", msg);
    }

    public void send(CPacket msg)
    {
        LormeTec.PROTOCOL protocol_id = (LormeTec.PROTOCOL)msg.protocol_id;
        Debug.Log("to server - - - - - >>> sending message : [" + protocol_id + "]");
        // Room message requests are left out of the on-screen log, which keeps only its last 1500
        // characters.
        if(protocol_id != LormeTec.PROTOCOL.SEND_ROOM_MESSAGE_REQ && debugview.view != null)
            debugview.view.put("--- >>> sending : [" + protocol_id + "]");
        gameserver.send(msg);
    }
}
