/*
 * Makes HTTP calls to the web service through coroutines and reports the results through
 * callbacks: the jackpot amount, user info, the friend list and room invitations. Requests keyed
 * by a user id send that id as plain UTF-8 text, while the invitation posts JSON. Profile picture
 * URLs are cached per user so repeated lookups skip the request. A cache hit calls back before the
 * method returns; every other result arrives after its request finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using Facebook.MiniJSON;

public class DBComm : MonoBehaviour
{
	static long testvalue = 1000;


	Dictionary <string, string> _httpHeaderJson;
	/// <summary>
	/// Built on first use and reused for every later request.
	/// </summary>
	Dictionary <string, string> httpHeaderJson
	{
		get{
			if ( null == _httpHeaderJson )
			{
				_httpHeaderJson = new Dictionary <string, string>();
				_httpHeaderJson.Add ( "Content-Type", "application/json" );
			}
			return _httpHeaderJson;
		}
	}

	Dictionary <string, string> _httpHeaderText;
	Dictionary <string, string> httpHeaderText
	{
		get{
			if ( null == _httpHeaderText )
			{
				_httpHeaderText = new Dictionary <string, string>();
				_httpHeaderText.Add ( "Content-Type", "text/plain" );
			}
			return _httpHeaderText;
		}
	}


	/// <summary>
	/// Created on the first cached lookup and keyed by user id.
	/// </summary>
	Dictionary <string, urlCache> ProfileImageCacheData;
	/// <summary>
	/// A cache entry; isCacheUsable marks whether cachedUrl may be returned.
	/// </summary>
	class urlCache
	{
		public urlCache ( bool usable, string url )
		{
			isCacheUsable = usable;
			cachedUrl = url;
		}
		public bool isCacheUsable { get; set; }
		public string cachedUrl { get; set; }
	}

	public void getJackpot ( UnityAction<long> onDone )
	{
		StartCoroutine ( getJackpotJob ( onDone ) );
	}


	/// <summary>
	/// On success the whole body is parsed as a whole number; on an HTTP error the callback is
	/// never called.
	/// </summary>
	IEnumerator getJackpotJob ( UnityAction<long> onDone )
	{
		var req = new WWW ( CommOptions.ServerDefine.DBAddr_Jackpot );
		yield return req;
		if ( string.IsNullOrEmpty ( req.error ) )
		{
			long jackpot = long.Parse ( req.text );
			if ( null != onDone )
				onDone ( jackpot );
		}
	}

	/// <summary>
	/// Only successful lookups are stored, so after a failure the next call sends the request
	/// again.
	/// </summary>
	public void getUserProfileImageCached ( string who,
		UnityAction<string> onDone,
		UnityAction onFail )
	{
		if ( null == ProfileImageCacheData )
		{
			ProfileImageCacheData = new Dictionary <string, urlCache>();
		}

		// 캐쉬된 정보가 있나 확인
		if ( ProfileImageCacheData.ContainsKey ( who ) )
		{
			urlCache urlcache = ProfileImageCacheData[ who ];
			// 애당초 없으면 캐쉬라도 없다. 캐쉬는 있는데 유저가 프사가 없는 경우는 캐쉬가 있음 -_-;
			if ( null != urlcache 
				&& urlcache.isCacheUsable )
			{
				// 찾은 캐쉬를 반환하고 종료한다.
				Debug.Log ( "profile image url of " + who + " is cached. using cached data" );
				if ( null != onDone )
					onDone ( urlcache.cachedUrl );
				return;
			}
		}

		// 사용할 수 있는 캐쉬가 없으므로, 정보를 얻어오고 캐쉬한다.
		Debug.Log ( "profile image url of " + who + " is not cached. ###" );
		StartCoroutine ( getUserInfoJob ( who,
			
			delegate (CommOptions.SingleUserInfo userinfo)
			{
				// 캐쉬도 하고 그대로 돌려보낸다.
				ProfileImageCacheData [ who ] = new urlCache ( true, userinfo.picture );

				if ( null != onDone )
					onDone ( userinfo.picture );
			},
			onFail ));
	}
		
	public void getUserInfo ( string who, UnityAction<CommOptions.SingleUserInfo> onDone, UnityAction onFail )
	{
		StartCoroutine ( getUserInfoJob ( who, onDone, onFail ) );
	}

	/// <summary>
	/// The user id is the whole request body. The reply must be a JSON object with account_id, name
	/// and coin; picture is optional and defaults to empty.
	/// </summary>
	IEnumerator getUserInfoJob ( string who, UnityAction<CommOptions.SingleUserInfo> onDone, UnityAction onFail )
	{
		byte[] sending = System.Text.Encoding.UTF8.GetBytes ( who );
		var req = new WWW ( CommOptions.ServerDefine.DBAddr_Userinfo, sending, httpHeaderText );
		yield return req;

		if ( string.IsNullOrEmpty ( req.error ) )
		{
			var data = Json.Deserialize ( req.text );
			if ( null == data ) {
				Debug.LogError ( "!!! error while parsing user info of " + who );
				if ( null != onFail ) onFail();
				yield break;
			}
			Dictionary <string, object> parsed = data as Dictionary<string, object>;
			string account_id = parsed [ "account_id" ] as string;
			string name = parsed [ "name" ] as string;
			string picture = string.Empty;
			if ( parsed.ContainsKey ( "picture" ) )
				picture = parsed [ "picture" ] as string;
			long coin = (long)parsed [ "coin" ];

			CommOptions.SingleUserInfo userinfo = new CommOptions.SingleUserInfo ();
			userinfo.accout_id = account_id;
			userinfo.userName = name;
			userinfo.picture = picture;
			userinfo.coin = coin;
			if ( null != onDone )
				onDone ( userinfo );
			
		}
		else
		{
			Debug.LogError ( "!!! error while getting user info of " + who );
			if ( null != onFail ) onFail();
		}
	}

	public void getFriendList ( string who, UnityAction<List<CommOptions.SingleUserInfo>> onDone, UnityAction onFail )
	{
		StartCoroutine ( getFriendListJob ( who, onDone, onFail ) );
	}

	IEnumerator getFriendListJob ( string who, UnityAction<List<CommOptions.SingleUserInfo>> onDone, UnityAction onFail )
	{
		byte[] sending = System.Text.Encoding.UTF8.GetBytes ( who );
		var req = new WWW ( CommOptions.ServerDefine.DBAddr_FriendList, sending, httpHeaderText );
		yield return req;

		// Three failure cases each call onFail and stop: a transport error, an empty body, and the
		// body "-100".
		if ( null != req.error )
		{
			Debug.Log ( "error getting friend list job" );
			if ( null != onFail ) onFail();
			yield break;
		}

		if ( string.IsNullOrEmpty ( req.text ) )
		{
			Debug.Log ( "error parsing friend list job" );
			if ( null != onFail ) onFail();
			yield break;
		}

		if ( req.text == "-100" )
		{
			Debug.Log ( "server responsed error -100 while friend list job" );
			if ( null != onFail ) onFail();
			yield break;
		}

		// 친구리스트의 서버결과는 리스트 하나로만 이루어져 있기 때문에, 특별 처리해야 함.
		string result = "{\"data\":" + req.text + "}";
		
		Debug.Log ( "result of friend list job = " + result );


		Dictionary <string, object> parsed = (Dictionary<string, object>)Json.Deserialize ( result );
		List <object> data = (List<object>)parsed[ "data" ];

		List < CommOptions.SingleUserInfo > friendList = new List < CommOptions.SingleUserInfo >();

		foreach ( object itor in data )
		{
			Dictionary <string, object> singlefriend = ( Dictionary<string, object> ) itor;

			// Only entries with status 0 are kept, and an entry without a name is skipped after
			// its id has been read.
			if ( 0 == (int)((long)singlefriend[ "status" ]) )
			{
				CommOptions.SingleUserInfo info = new CommOptions.SingleUserInfo();
				info.accout_id = (string)singlefriend["friends_id"];

				if ( !(singlefriend.ContainsKey("name")) )
				{
					continue;
				}
				info.userName = (string)singlefriend["name"];
				if ( singlefriend.ContainsKey ( "picture" ) )
					info.picture = (string)singlefriend["picture"];
				friendList.Add ( info );

			}
		}

		// A list with no qualifying entries is still passed to onDone, empty.
		if ( null != onDone )
			onDone ( friendList );
	}

	public void InviteRoom ( string who, string to, string roomid, int channel, int coin, string senderName,
		UnityAction onDone, UnityAction<string> onFail )
	{
		StartCoroutine ( InviteRoomJob ( who, to, roomid, channel, coin, senderName, onDone, onFail ) );
	}

	IEnumerator InviteRoomJob (
		string who, string to, string roomid, int channel, int coin, string senderName,
		UnityAction onDone, UnityAction<string> onFail )
	{
		// The invitation is a JSON object holding the sender id, target id, room id, channel, coin
		// and sender name.
		Dictionary < string, object > data = new Dictionary<string, object> ();
		data.Add ( "From", who );
		data.Add ( "To", to );
		data.Add ( "room_id", roomid );
		data.Add ( "channel", channel );
		data.Add ( "coin", coin );
		data.Add ( "from_name", senderName );
		string serialized = Json.Serialize ( data );
		Debug.Log ( "InviteRoomJob : " + serialized );
		byte[] sending = System.Text.Encoding.UTF8.GetBytes ( serialized );

		// This request uses the JSON header, unlike the plain-text header used by the id lookups.
		WWW www = new WWW ( CommOptions.ServerDefine.DBAddr_InviteRoom, sending, httpHeaderJson );
		yield return www;
		Debug.Log ( www.text );
		if ( null != www.error )
		{
			Debug.Log ( "error : " + www.error );
			if ( null != onFail ) onFail ( "Could not reach to server" );
			yield break;
		}
		// "-101" reports that the friend cannot enter; any other reply without a transport error
		// counts as success.
		if ( www.text == "-101" )
		{
			if ( null != onFail ) onFail ( "Your friend cannot enter room" );
			yield break;
		}

		if ( null != onDone ) onDone();
	}
		
}
