/*
 * Turns chat text and emoticon picks into seat-prefixed room messages sent through the room link,
 * and hands incoming chat to the input panel.
 */
using UnityEngine;

public class ChatComm : MonoBehaviour {
	public PlayManager		playManager	;
	public RoomComm roomComm;
	public ChatInputTaker chatInput;

	public void openChatInput ()
	{
		chatInput.open ( sendChat );
	}

	public void sendChat ( string chattext )
	{
		if (string.IsNullOrEmpty(chattext)) return;

		// Text is capped at 80 characters, so seat 2 typing "hi" sends "2t00hi"; empty text
		// returns early and leaves the panel open.
		string sendingtext = playManager.playerSeat + "t00";
		string chatTextToSend = chattext;
		if (chattext.Length > 80)
		{
			chatTextToSend = chattext.Substring (0, 80);
		}

		roomComm.sendUserMessage ( sendingtext + chatTextToSend);
		chatInput.closePanel();
	}

	public void outChat ( string chat )
	{
		chatInput.outChat ( chat );
	}

	public void sendEmoticon ( int emoticonNumber )
	{
		// The emoticon number is offset by 10, so emoticon 3 from seat 1 becomes "1e13".
		emoticonNumber += 10;
		string sendingtext = playManager.playerSeat + "e" + emoticonNumber;
		roomComm.sendUserMessage ( sendingtext);
	}
}
