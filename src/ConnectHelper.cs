/*
 * Drives entry into a game room. A coroutine connects, waits for the link, sends the user's init
 * packet, waits for the server to confirm it, and then issues the room request chosen by the
 * connection mode. A timeout started alongside it cancels the sequence and offers a retry or a
 * return to the lobby. Server error codes and dropped connections end in a popup, and each failure
 * path sets the reconnection block timer to the long wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CommOptions;

public class ConnectHelper : MonoBehaviour {

	public PopupActor errorPopup;
	public PopupActor roomErrorPopup;
	public Text text_enterRoom;
	public Image img_background;
	public Image img_table;
	public Image img_loding;
	public Sprite[] sp_backgroud;
	public Sprite[] sp_table;
	RoomComm roomComm;
	void Start()
	{
		text_enterRoom.text = Lang.Instance.getValue ( "Entering" );
		roomComm = GameObject.Find ( "RoomCommunicator" ).GetComponent<RoomComm>();

		connectJob = StartCoroutine ( autoConnect() );

		// The 5-second timeout runs from here and covers the whole sequence up to the init
		// confirmation, including the 0.5 and 1 second pauses.
		Invoke ( "onConnectTimeOut", CommOptions.ServerDefine.WaitTime_ConnectTimeout );

		// Levels outside the listed cases leave the sprites as they were set in the scene.
		switch (CommOptions.ServerDefine.Level) {
		case 2:
		case 3:
			img_background.sprite = sp_backgroud [1];
			img_loding.sprite = sp_backgroud [1];
			img_table.sprite = sp_table [1];
			break;
		case 4:
		case 5:
			img_background.sprite = sp_backgroud [2];
			img_loding.sprite = sp_backgroud [2];
			img_table.sprite = sp_table [2];
			break;
		case 0:
		case 1:
		case 99:
			img_background.sprite = sp_backgroud [0];
			img_loding.sprite = sp_backgroud [0];
			img_table.sprite = sp_table [0];
			break;
	}

	}

	/// <summary>
	/// Writes to a status label if one named ServerStatusView exists, and logs the text in every
	/// case.
	/// </summary>
	void showStatus ( string text )
	{
		GameObject obj = GameObject.Find ( "ServerStatusView" );
		if ( null != obj )
		{
			obj.GetComponent<Text>().text = text;
		}
		Debug.Log ( text );
	}
	Coroutine connectJob;
	/// <summary>
	/// Runs through Invoke when onConnectSuccess has not cancelled it in time; stopping the
	/// coroutine keeps a late connection from going on to enter a room.
	/// </summary>
	public void onConnectTimeOut ( )
	{
		if (null != connectJob) {
			StopCoroutine (connectJob);
		}
		connectJob = null;

		ReconnectionTimeCounter.timeLeft = CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long;


		errorPopup.setContent ( Lang.Instance.getValue("ConnectionFailed") + ".\n" + Lang.Instance.getValue("Retry") );

		errorPopup.On ( retryConnect, cancelConnect );
	}

	public void onConnectSuccess()
	{
		CancelInvoke ( "onConnectTimeOut" );
	}
	public void retryConnect()
	{
		// An open link is closed first, so the new attempt starts from a fresh connect.
		if ( roomComm.netManager.is_connected() )
		{
			roomComm.Disconnect();
		}
		// A retry restarts both the coroutine and the timeout, just as Start does.
		connectJob = StartCoroutine ( autoConnect() );
		Invoke ( "onConnectTimeOut", CommOptions.ServerDefine.WaitTime_ConnectTimeout );
	}

	public void cancelConnect ( )
	{
		if ( roomComm.netManager.is_connected() )
		{
			roomComm.Disconnect();
		}

		ReconnectionTimeCounter.timeLeft = CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long;


		GameManager.Instance.ToLobby ();
	}

	IEnumerator autoConnect ( )
	{
		yield return new WaitForSeconds ( 0.5f );

		// An unset port becomes the level 0 port, 10023.
		if ( CommOptions.ServerDefine.Port == 0 )
			CommOptions.ServerDefine.setPort ( 0 );

		showStatus( "Connecting to server..." + CommOptions.ServerDefine.Port );
		connect();
		// This wait has no time limit of its own; only the pending timeout can end it.
		yield return new WaitUntil (()=>roomComm.netManager.is_connected());

		showStatus( "Entering room...");
		yield return new WaitForSeconds (CommOptions.ServerDefine.WaitTime_ConnectDelay);

		// Double quotes are stripped from the id and the names before they are sent.
		string userid = USER.MyInfo.accountId.Replace ( "\"", string.Empty );
		long coinhave = USER.MyInfo.ip;
		string nick = USER.MyInfo.name.Replace ( "\"", string.Empty );
		string name = USER.MyInfo.name.Replace ( "\"", string.Empty );

		// In the editor, an empty account id is replaced with fixed test values so the flow still
		// has an identity to send.
		if ( ( Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor )
			&& userid.Length == 0 )
		{
			userid = "6228B402-1AD6-4EC0-B7C3-0F3602015379";
			name = "cyvifen";
			nick = "cyvifen";
			coinhave = (long)1e6;
		}
			
		{
			GameObject playermanager = GameObject.Find ( "PlayManager" );
			if ( null != playermanager )
			{
				playermanager.GetComponent < PlayManager >().playerMeId = userid;
			}
		}
			
		Debug.Log ( string.Format ( "id = {0} / name = {1}\nnick = {2} / coin = {3}",
			userid, name, nick, coinhave ) );
		roomComm.sendInit ( userid, name, nick, coinhave );
        // sendInit clears userInitialized before sending, so this waits until the message handler
        // sets it again.
        yield return new WaitUntil(() => roomComm.msgHandler.userInitialized);

        showStatus( "Entering room...");
		onConnectSuccess();

		// A mode with no matching case sends no room request, and by this point the timeout has
		// already been cancelled.
		switch ( CommOptions.ServerDefine.connectionMode )
		{
		case ConnectionMode.OpenPublic:
			roomComm.EnterRoom();
			break;
		case ConnectionMode.InvitePublic:
			roomComm.EnterPublicRoom ( CommOptions.ServerDefine.targetRoomId );
			break;
		case ConnectionMode.OpenPrivate:
			roomComm.CreatePrivateRoom( CommOptions.ServerDefine.PrivateRoomBankSize );
			break;
		case ConnectionMode.InvitePrivate:
			roomComm.EnterPrivateRoom ( CommOptions.ServerDefine.targetRoomId );
			break;
		default:
			Debug.Log ( "serverDefine.connectionMode 에 아직 구현되지 않은 값을 집어넣었음. (룸에 입장 못함)" );
			break;
		}
	}

	public void connect()
	{
		// do connecting
		roomComm.Connect();
	}

	public void enterRoom ()
	{
		roomComm.EnterRoom();
	}

	public void onErrorCode ( int errorCode )
	{
		CancelInvoke ( "onConnectTimeOut" );
		// The disconnect callback is detached before the link is closed.
		roomComm.setOnDisconnected ( null );
		roomComm.Disconnect();

		// The message stays "Error" for any code other than the four known ones.
		string msg = "Error";

		if ( errorCode == CommOptions.ServerDefine.CONNECT_ERROR_BLOCK )
		{
			msg = Lang.Instance.getValue("RoomBlocked");
		}
		if ( errorCode == CommOptions.ServerDefine.CONNECT_ERROR_NOSEAT )
		{
			msg = Lang.Instance.getValue("RoomFull");
		}

		if ( errorCode == CommOptions.ServerDefine.CONNECT_ERROR_NOROOM )
		{
			msg = Lang.Instance.getValue("RoomNotExist");
		}

		if ( errorCode == CommOptions.ServerDefine.CONNECT_ERROR_DUPLICATE )
		{
			msg = Lang.Instance.getValue("RoomGameNotEnd");
		}

		ReconnectionTimeCounter.timeLeft = CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long;


		roomErrorPopup.setContent ( msg );
		roomErrorPopup.On ( null, null );
	}

	public void onDisconnected ()
	{
		// The handler unregisters itself and then shows the room error popup with no retry action.
		roomComm.setOnDisconnected ( null );


		ReconnectionTimeCounter.timeLeft = CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long;


		roomErrorPopup.setContent ( Lang.Instance.getValue("RoomJustError") );
		roomErrorPopup.On ( null, null );
	}
}
