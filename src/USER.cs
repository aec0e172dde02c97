/*
 * Holds the signed-in player's profile, currencies and friend list in one shared UserInfo, filled
 * from server JSON. It also maps an amount of money to a level index through a fixed table of six
 * thresholds.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;

public static class USER
{
    public class FriendInfo
    {
		public string account_id;
        public string name;
        public string profile_url;
        public int status;
    }
    public class UserInfo
    {
		public string deviceID = string.Empty;
		public string deviceModel = string.Empty;
        public string facebookId = string.Empty;
		public string portraitURL = string.Empty;
		public string accountId = string.Empty;

		public string email = string.Empty;
		public string phone = string.Empty;
		public string name = string.Empty;
		public string loginId = string.Empty;
		public string loginPw = string.Empty;

		public int rp = 0;  // 하트
		public long ip = 0;  // 재화

		public int ticket = 0;

		public System.DateTime lastLoginTime;

		public float lastGetTime = 0;

        /// <summary>
        /// Private to UserInfo, changed only through AddFriend and ClearFriendList.
        /// </summary>
        List<FriendInfo> friendsList = new List<FriendInfo>();

        /// <summary>
        /// Resets the profile to empty values with starting amounts of 100 rp, 10000 ip and 5
        /// tickets, and reads device data from SystemInfo.
        /// </summary>
        public void Init()
        {
			deviceID = SystemInfo.deviceUniqueIdentifier;
			deviceModel = SystemInfo.deviceModel;
			facebookId = string.Empty;
			portraitURL = string.Empty;
			email = string.Empty;
			phone = string.Empty;
			name = string.Empty;
			accountId = string.Empty;
			loginId = string.Empty;
			loginPw = string.Empty;
			rp = 100;
			ip = 10000;
			ticket = 5;
        }

        /// <summary>
        /// Returns false and logs any exception, and fields assigned before the failure keep their
        /// new values.
        /// </summary>
        public bool Deserealize(string text)
        {
            try
            {
                JSONNode node = JSON.Parse(text);
				this.accountId = node["account_id"];
				// ToString gives the JSON text with its quotes, so the quotes are removed to get
				// the bare value.
				this.facebookId = node["fb_id"].ToString().Replace ("\"", string.Empty);
				this.portraitURL = node["picture"].ToString().Replace ("\"", string.Empty);
				Debug.Log("portraitURL : " + this.portraitURL );
				this.name = node["name"];
				this.email = node["email"];
				this.phone = node["phone"];
				// The server's coin maps to ip and star maps to rp.
				this.ip = node ["coin"].AsLong;
				this.rp = node ["star"].AsInt;
				this.ticket = node ["ticket"].AsInt;

				// Runs inside the try, so a failure to refresh the lobby panel also makes the call
				// return false.
				UIManager.Instance.GetPanel<Panel_Lobby_Main> ().Renew ();
					
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                return false;
            }

            return true;
        }

        public void AddFriend(FriendInfo info)
        {
            friendsList.Add(info);
        }

        public void ClearFriendList()
        {
            friendsList.Clear();
        }

        /// <summary>
        /// Linear search that returns the first friend with this account_id, or null when there is
        /// none.
        /// </summary>
        public FriendInfo GetFriendWithAccountId(string accountId)
        {
            for (int i = 0; i < friendsList.Count; ++i)
            {
				if (friendsList [i].account_id.Equals (accountId))
					return friendsList [i];
            }

            return null;
        }



    }

	public class UserLevel{

		static long[] levels = { 1000, 100000, 2000000, 10000000, 20000000, 100000000 };

		public static int levelSize = 6;

		public UserLevel(){
			
		}

		/// <summary>
		/// The result is i-1 for levels[i-1] &lt;= money &lt; levels[i], so 5,000,000 gives 2,
		/// 100,000,000 or more gives 5, and anything below 100,000, including below 1000, gives 0.
		/// </summary>
		public static int getLevel(long haveMoney){
			if (haveMoney < levels [0]) {
				return 0;
			} else {
				for (int i = 1; i < levels.Length; i++) {
					if (haveMoney < levels [i])
						return i - 1;
				}
				return levelSize-1;
			}

		}

		public static long getLevelBet(int level){
			// Levels outside 0 to 5 fall back to the first threshold.
			if (level < 0 || level >= levelSize)
				return levels [0];
			return levels [level];
		}

		/// <summary>
		/// Level 0 starts at 0, and levels 1 to 5 start at their own threshold, matching getLevel.
		/// </summary>
		public static long getLevelMoneyMin(int level){
			if (level < 1)
				return 0;
			if (level < levelSize)
				return levels [level];
			return levels [1];
		}

		/// <summary>
		/// The top level's maximum equals its minimum, since no higher threshold exists.
		/// </summary>
		public static long getLevelMoneyMax(int level){
			if (level < levelSize - 1)
				return levels [level + 1];
			return levels [levelSize-1];
		}
											   

	}
		


    //내정보
    public static UserInfo MyInfo { get { return _MyInfo; } }
    /// <summary>
    /// One shared instance that all code reads through MyInfo.
    /// </summary>
    static private UserInfo _MyInfo = new UserInfo();

	public enum CurrencyType
	{
		coin,
		star,
		ticket
	}

	public enum FriendStatus
	{
		ACCEPT_ASK = 3
	}

	public enum PostCheck
	{
		NO = 0
	}
}
