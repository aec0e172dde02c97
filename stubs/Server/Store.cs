// Stand-in for the game's web back end: the data it keeps in memory (accounts, friends, mail, gifts, lobby).
using System;
using System.Collections.Generic;

namespace Server
{
	public class Account
	{
		public string AccountId = "";
		public string LoginId = "";
		public string Password = "";
		public string FbId = "";
		public string Picture = "";
		public string Name = "";
		public string Email = "";
		public string Phone = "";
		public string GcmKey = "";
		public long Coin;
		public int Star;
		public int Ticket;
	}

	// A request From → To; Accepted makes both friends.
	public class Friendship
	{
		public string From = "";
		public string To = "";
		public bool Accepted;
	}

	public class Mail
	{
		public int Id;
		public string From = "";
		public string To = "";
		public string Text = "";
		public string Item = "";
		public DateTime Time;
		public int Check;   // 0 unread, 2 read
	}

	public class Gift
	{
		public int Id;
		public string From = "";
		public string To = "";
		public string Message = "";
		public string ItemType = "";
		public long Amount;
		public DateTime Time;
		public int Status;  // 1 sent, 2 called by the receiver, 3 agreed by the sender, 0 done, 4 refused
	}

	public class Store
	{
		public readonly object Sync = new object();

		public const long StartCoin = 100000;
		public const int StartStar = 10;
		public const int StartTicket = 3;

		// Levels 0-5: a level's tablebet_start (the bank; the client's bet is a tenth) and its game port.
		public static readonly int[] TableBets = { 1000, 10000, 200000, 1000000, 2000000, 10000000 };
		public static readonly int[] GamePorts = { 10023, 11023, 12023, 13023, 14023, 15023 };
		public const int PrivatePort = 19923;
		public const int PrivateTableBet = 200;   // marks the private channel in get_ip_info

		// Kept fresh by the game server once it runs; read by room_list, get_jackpot, get_ip_info, user_count.
		public long Jackpot = 5000000;
		public readonly int[] LevelUsers = new int[6];
		public int PrivateUsers;

		public readonly List<Account> Accounts = new List<Account>();
		public readonly List<Friendship> Friends = new List<Friendship>();
		public readonly List<Mail> Mails = new List<Mail>();
		public readonly List<Gift> Gifts = new List<Gift>();
		// The push service's part: each device's (gcm_key's) pushes, waiting for it to fetch them.
		public readonly Dictionary<string, List<string>> Pushes = new Dictionary<string, List<string>>();

		int nextAccount = 10001;
		int nextMail = 1;
		int nextGift = 1;

		static bool Same(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		Account Find(Func<Account, bool> match)
		{
			foreach (Account a in Accounts)
				if (match(a))
					return a;
			return null;
		}

		public Account ById(string id) { return string.IsNullOrEmpty(id) ? null : Find(a => a.AccountId == id); }
		public Account ByLogin(string login) { return string.IsNullOrEmpty(login) ? null : Find(a => Same(a.LoginId, login)); }
		public Account ByFb(string fb) { return string.IsNullOrEmpty(fb) ? null : Find(a => a.FbId == fb); }
		public Account ByName(string name) { return string.IsNullOrEmpty(name) ? null : Find(a => Same(a.Name, name)); }
		public Account ByEmail(string email) { return string.IsNullOrEmpty(email) ? null : Find(a => Same(a.Email, email)); }
		public Account ByPhone(string phone) { return string.IsNullOrEmpty(phone) ? null : Find(a => a.Phone == phone); }

		public Account AddAccount()
		{
			Account a = new Account();
			a.AccountId = (nextAccount++).ToString();
			a.Coin = StartCoin;
			a.Star = StartStar;
			a.Ticket = StartTicket;
			Accounts.Add(a);
			return a;
		}

		// The link between two accounts, whichever asked.
		public Friendship Link(string a, string b)
		{
			foreach (Friendship f in Friends)
				if ((f.From == a && f.To == b) || (f.From == b && f.To == a))
					return f;
			return null;
		}

		public Mail AddMail(string from, string to)
		{
			Mail m = new Mail { Id = nextMail++, From = from, To = to, Time = DateTime.Now };
			Mails.Add(m);
			return m;
		}

		public Gift AddGift(string from, string to)
		{
			Gift g = new Gift { Id = nextGift++, From = from, To = to, Time = DateTime.Now, Status = 1 };
			Gifts.Add(g);
			return g;
		}

		// The client's USER.UserLevel.getLevel.
		public static int Level(long coin)
		{
			long[] levels = { 1000, 100000, 2000000, 10000000, 20000000, 100000000 };
			if (coin < levels[0])
				return 0;
			for (int i = 1; i < levels.Length; i++)
				if (coin < levels[i])
					return i - 1;
			return levels.Length - 1;
		}
	}
}
