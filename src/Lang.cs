/*
 * Holds the interface text for one language as a key-to-text table filled from an XML asset.
 * Callers reach the single shared object through Instance, call ReadTable once CFG.WhereLanguage
 * is set, and then call getValue with one of the key constants. Dispose empties the table and
 * drops the shared object, so the next Instance access builds a new empty one that needs ReadTable
 * again. The constants are the key strings expected in the XML, so it is their values, not their
 * names, that must match.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Collections.Generic;
			
public class Lang
{	
	/// <summary>
	/// Each constant's string value is matched against the key attribute of a Message element;
	/// EMail, for example, looks up E-Mail.
	/// </summary>
	public const string Error = "Error";
	public const string Notification = "Notification";
	public const string Success = "Success";
	public const string Fail = "Fail";
	public const string Done = "Done";
	public const string OK = "OK";
	public const string Cancel = "Cancel";
	public const string Yes = "Yes";
	public const string No = "No";
	public const string Close = "Close";
	public const string Submit = "Submit";
	public const string Reply = "Reply";
	public const string Send = "Send";
	public const string Delete = "Delete";
	
	public const string VersionCheck = "VersionCheck";
	public const string NewVersion = "NewVersion";
	
	public const string CreateID = "CreateID";
	public const string Register = "Register";
	public const string RegisterFrom = "RegisterFrom";
	public const string UserID = "UserID";
	public const string Password = "Password";
	public const string ConfirmPassword = "ConfirmPassword";
	public const string Name = "Name";
	public const string EMail = "E-Mail";
	public const string Phone = "Phone";
			
	public const string FillBlank = "FillBlank";
	public const string IDShort = "IDShort";
	public const string IDLong = "IDLong";
	/// <summary>
	/// EmailShort and EMailShort hold keys that differ in letter case, and this Dictionary compares
	/// keys case-sensitively, so they look up separate entries.
	/// </summary>
	public const string EmailShort = "E-mailShort";
	public const string NameShort = "NameShort";
	public const string NameLong = "NameLong";
	public const string PasswordShort = "PasswordShort";
	public const string CheckPassword = "CheckPassword";
	public const string EMailShort = "E-MailShort";	
	public const string PhoneShort = "PhoneShort";
	
	public const string IDDuplicate = "IDDuplicate";
	public const string NameDuplicate = "NameDuplicate";
	public const string EMailDuplicate = "E-MailDuplicate";	
	public const string PhoneDuplicate = "PhoneDuplicate";
	public const string FacebookDuplicate = "FacebookDuplicate";
			
	public const string Registered = "Registered";
	public const string SignUp = "SignUp";
	public const string PasswordDuplicate = "PasswordDuplicate";
	
	public const string SignIn = "SignIn";
	public const string CheckIDPassword = "CheckIDPassword";
	public const string IncorrectIDPassword = "IncorrectIDPassword";
	
	public const string PleaseWait = "PleaseWait";
	public const string Betting = "Betting";
	public const string BankMoney = "BankMoney";
	public const string Limit = "Limit";
	public const string Enter = "Enter";
	public const string JackpotBroad1 = "JackpotBroad1";
	public const string JackpotBroad2 = "JackpotBroad2";
	
	public const string NewMsg = "NewMsg";
	public const string NewGiftMsg = "NewGiftMsg";
	public const string NewFriendMsg = "NewFriendMsg";
	public const string Invite1 = "Invite1";
	public const string Invite2 = "Invite2";
	public const string Ads1 = "Ads1";
	public const string Ads2 = "Ads2";
	public const string QuitGame = "QuitGame";
	
	public const string MyInfo = "MyInfo";
	public const string Messages = "Messages";
	public const string NoMessage = "NoMessage";
	public const string DelMessage = "DelMessage";
	public const string UserInfo = "UserInfo";
	public const string AskFriend = "AskFriend";
	public const string SendMessage = "SendMessage";	
	public const string SendGift = "SendGift";	
	public const string FriendsList = "FriendsList";
	public const string FriendAdd = "FriendAdd";
	public const string Accept = "Accept";
	public const string Refuse = "Refuse";
	public const string SearchUser = "SearchUser";
	public const string Inputkeyword = "Inputkeyword";
	public const string keyword5Letters = "keyword5Letters";
	public const string RequestSent = "RequestSent";
	public const string EnterText = "EnterText";
	
	public const string Congratulation = "Congratulation";
	public const string Spin = "Spin";
	public const string NeedTicket = "NeedTicket";
	
	public const string Option = "Option";
	public const string SignOut = "SignOut";
	public const string Sound = "Sound";
	public const string Push = "Push";
	public const string Language = "Language";
	public const string Version = "Version";
	
	public const string Shop = "Shop";
	public const string Purchase = "Purchase";
	public const string Buy = "Buy";
		
	public const string InputMessage = "InputMessage";
	public const string MessageLong = "MessageLong";
	public const string InputCoin = "InputCoin";
	
	public const string NetworkError = "NetworkError";
	public const string RegisterError = "RegisterError";
	
	public const string NoMapping = "NoMapping";
	public const string NotEnoughCoins = "NotEnoughCoins";
	public const string NotEnoughCoins30 = "NotEnoughCoins30";
	public const string NotEnoughStars = "NotEnoughStars";
	
	public const string Connecting = "Connecting";
	public const string Entering = "Entering";
	public const string ConnectionFailed = "ConnectionFailed";
	public const string Retry = "Retry";
	public const string Disconnected = "Disconnected";
	public const string ExitGame = "ExitGame";
			
	public const string BtnInviteFriend = "BtnInviteFriend";
	public const string BtnExitGame = "BtnExitGame";
	public const string NoFriends = "NoFriends";
	
	public const string RoomBlocked = "RoomBlocked";
	public const string RoomFull = "RoomFull";
	public const string RoomNotExist = "RoomNotExist";
	public const string RoomGameNotEnd = "RoomGameNotEnd";
	public const string RoomJustError = "RoomJustError";
	
	public const string WaitingPlayers = "WaitingPlayers";
	public const string WaitingRound = "WaitingRound";
	public const string WaitingChoice = "WaitingChoice";
	
	public const string FirstRound = "FirstRound";
	public const string SecondRound = "SecondRound";
	public const string ThirdRound = "ThirdRound";
	public const string NewRound = "NewRound";
	
	public const string GetDealer = "GetDealer";
	public const string DealerWin1 = "DealerWin1";
	public const string DealerWin2 = "DealerWin2";
			
	public const string NetNotGood = "NetNotGood";
	public const string ValueNotValid = "ValueNotValid";
			
	public const string FBLoginInfo = "FBLoginInfo";


	/// <summary>
	/// Set on first access through Instance and cleared by Dispose.
	/// </summary>
	private static Lang s_instance;

	/// <summary>
	/// Paths are relative to a Resources folder and carry no file extension, as Resources.Load
	/// expects.
	/// </summary>
	private static string EglishPath = "XML/Localizing_Eng";
	private static string BurmesePath = "XML/Localizing_Bur";
	private static string ThaiPath = "XML/Localizing_Tha";
	/// <summary>
	/// Starts on English and keeps its last value when ReadTable meets a language with no case in
	/// its switch.
	/// </summary>
	private string xmlPath = EglishPath;
	
	/// <summary>
	/// Maps key to display text; empty until ReadTable loads entries.
	/// </summary>
	Dictionary<string, string> localizing = new Dictionary<string, string>();
	
	public static Lang Instance
	{
		get {
		    // Returns the same object on every access until Dispose sets s_instance back to null.
		    if (s_instance == null)
		    {
				s_instance = new Lang();
			}
			return s_instance; 
		}
	}
	
	public void ReadTable()
	{
		// Rebuilds the table on each call, so switching language means setting CFG.WhereLanguage
		// and calling this again.
		switch (CFG.WhereLanguage)
		{
		case CountryLanguage.English:
			xmlPath = EglishPath;
			break;
		case CountryLanguage.Burmese:
			xmlPath = BurmesePath;
			break;
		case CountryLanguage.Thai:
			xmlPath = ThaiPath;
			break;
		}
		
		
		// Cleared before loading, so if anything below throws, entries added before the failure
		// stay and the rest are missing; a missing asset leaves the table empty.
		localizing.Clear ();
		try{
			// If no asset exists at xmlPath, textXml is null and reading its text throws, which
			// the catch below logs.
			TextAsset textXml = (TextAsset)Resources.Load (xmlPath, typeof(TextAsset));
			Debug.Log("textXml : " + textXml);
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (textXml.text);
			
			// Expects a root element named Table whose Message children carry key and value
			// attributes; other elements are ignored.
			XmlNodeList messageNodes = xml.SelectNodes ("Table/Message");
			
			for (int count = 0; count < messageNodes.Count; count++)
			{
				XmlNode messageNode = messageNodes.Item (count);				
				XmlAttributeCollection attributes = messageNode.Attributes;				
			
				// A Message missing either attribute makes GetNamedItem return null and the Value
				// access throw, stopping the load at that element.
				string textKey = attributes.GetNamedItem ("key").Value;
				string textMsg = attributes.GetNamedItem ("value").Value;
				
				// Add throws on a repeated key, so a duplicate stops the load there instead of
				// overwriting the first text.
				localizing.Add (textKey, textMsg);
			}			
		}		
		catch(Exception e){
			// Failures are only logged; callers get no signal and will see empty strings from
			// getValue for keys that were not loaded.
			Debug.LogError(e);		
		}
	}

	public string getValue(string key)
	{
		string resource = string.Empty;
		// A missing key logs an error and returns an empty string rather than null; a null key
		// makes TryGetValue throw ArgumentNullException.
		if(localizing.TryGetValue (key, out resource)){
			return resource;
		}
		
		Debug.LogError("Not exist key");
		return string.Empty;
	}
	
	public void Dispose()
	{
		// After this, Instance creates a fresh object with an empty table and the English path.
		localizing.Clear ();
		s_instance = null;
	}
}
