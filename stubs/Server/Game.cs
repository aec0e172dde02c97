// Stand-in for the game server: the FreeNet TCP side the room code speaks (protocol.md), on loopback, sharing the web side's Store.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using FreeNet;
using LormeTec;

namespace Server
{
	// One game port: a level's tables (levels 0-5) or the private tables (Level -1).
	public class Channel
	{
		public int Level;
		public int Port;
		public readonly List<Table> Tables = new List<Table>();

		public bool IsPrivate { get { return Level < 0; } }
	}

	// The game server: a listener per port, a reader and a writer thread per connection, and one
	// lock (Game.Lock) over every table, seat and player. A ticker sends KEEP_ALIVE, drops silent
	// connections and fires the tables' time-outs.
	public class Game
	{
		public const int KeepAliveSeconds = 5;      // the client's NetKeeper gives up after 20 s of silence
		public const int SilenceSeconds = 30;       // a client that sends nothing (not even the echo) for this long is dropped

		static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public readonly object Lock = new object();
		public readonly Store Store;
		public readonly IPAddress Address;
		public readonly List<Channel> Channels = new List<Channel>();
		public readonly Random Random = new Random();

		readonly List<TcpListener> listeners = new List<TcpListener>();
		readonly List<Conn> conns = new List<Conn>();
		volatile bool stopping;
		int nextRoom = 1;

		public Game(Settings settings, Store store)
		{
			Store = store;
			Address = ListenAddress(settings.GameHost);
			for (int level = 0; level < Store.GamePorts.Length; level++)
				Channels.Add(new Channel { Level = level, Port = Store.GamePorts[level] });
			Channels.Add(new Channel { Level = -1, Port = Store.PrivatePort });
		}

		// The --game-host setting when it is a loopback address, else 127.0.0.1.
		static IPAddress ListenAddress(string host)
		{
			IPAddress ip;
			if (!string.IsNullOrEmpty(host) && IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip))
				return ip;
			if (!string.IsNullOrEmpty(host) && host != "localhost" && host != "127.0.0.1")
				Console.WriteLine("game: " + host + " is not a loopback address; listening on 127.0.0.1");
			return IPAddress.Loopback;
		}

		public string Describe()
		{
			List<string> ports = new List<string>();
			foreach (Channel c in Channels)
				ports.Add(c.Port.ToString());
			return Address + " ports " + string.Join(",", ports);
		}

		public void Start()
		{
			try
			{
				foreach (Channel c in Channels)
				{
					TcpListener l = new TcpListener(Address, c.Port);
					l.Start();
					listeners.Add(l);
					Channel channel = c;
					new Thread(() => AcceptLoop(l, channel)) { IsBackground = true, Name = "game accept " + c.Port }.Start();
				}
			}
			catch (Exception)
			{
				Stop();
				throw;
			}
			new Thread(TickLoop) { IsBackground = true, Name = "game ticker" }.Start();
		}

		public void Stop()
		{
			stopping = true;
			foreach (TcpListener l in listeners)
				try { l.Stop(); } catch (Exception) { }
			List<Conn> all;
			lock (Lock)
				all = new List<Conn>(conns);
			foreach (Conn c in all)
				c.Close();
		}

		void AcceptLoop(TcpListener listener, Channel channel)
		{
			while (!stopping)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					if (stopping)
						return;
					continue;
				}
				client.NoDelay = true;
				Conn conn = new Conn(this, client, channel);
				lock (Lock)
					conns.Add(conn);
				conn.Start();
			}
		}

		void TickLoop()
		{
			while (!stopping)
			{
				Thread.Sleep(100);
				DateTime now = DateTime.UtcNow;
				List<Conn> silent = new List<Conn>();
				lock (Lock)
				{
					foreach (Conn c in conns)
					{
						if (c.Closed)
							continue;
						if (now >= c.NextKeepAlive)
						{
							c.NextKeepAlive = now.AddSeconds(KeepAliveSeconds);
							c.Send(CPacket.create((short)PROTOCOL.KEEP_ALIVE));
						}
						if ((now - c.LastReceived).TotalSeconds > SilenceSeconds)
							silent.Add(c);
					}
					foreach (Channel ch in Channels)
						foreach (Table t in new List<Table>(ch.Tables))
						{
							try
							{
								t.Tick(now);
							}
							catch (Exception e)
							{
								Console.Error.WriteLine("game: table " + t.Uid + ": " + e);
							}
						}
				}
				foreach (Conn c in silent)
					c.Close();
			}
		}

		public static string Json(object value)
		{
			return JsonSerializer.Serialize(value, JsonOut);
		}

		public string NewRoomUid()
		{
			return (nextRoom++).ToString();
		}

		// Seated players per channel, for the lobby (room_list, get_ip_info, user_count).
		public void CountUsers(Channel channel)
		{
			int n = 0;
			foreach (Table t in channel.Tables)
				n += t.SeatedCount;
			lock (Store.Sync)
			{
				if (channel.IsPrivate)
					Store.PrivateUsers = n;
				else
					Store.LevelUsers[channel.Level] = n;
			}
		}

		public void RemoveTable(Table t)
		{
			t.Channel.Tables.Remove(t);
			CountUsers(t.Channel);
		}

		#region Packets

		// Called by the connection's reader thread, one packet at a time.
		internal void OnPacket(Conn conn, CPacket msg)
		{
			lock (Lock)
			{
				if (conn.Closed)
					return;
				conn.LastReceived = DateTime.UtcNow;
				PROTOCOL id = (PROTOCOL)msg.pop_protocol_id();
				Player p = conn.Player;
				switch (id)
				{
					case PROTOCOL.KEEP_ALIVE:
						return;   // the echo; receiving it is all that counts
					case PROTOCOL.USER_INIT:
						Init(conn, msg.pop_string(), msg.pop_string(), msg.pop_string(), msg.pop_int64());
						return;
					case PROTOCOL.ENTER_GAME_ROOM_REQ:
						EnterAny(conn);
						return;
					case PROTOCOL.ENTER_PUBLIC_ROOM:
					case PROTOCOL.ENTER_PRIVATE_ROOM:
						EnterByUid(conn, msg.pop_string());
						return;
					case PROTOCOL.CREATE_PRIVATE_ROOM:
						CreatePrivate(conn, msg.pop_int32());
						return;
				}
				if (p != null && p.Table != null)
					p.Table.OnPacket(p, id, msg);
			}
		}

		internal void OnClosed(Conn conn)
		{
			lock (Lock)
			{
				conns.Remove(conn);
				Player p = conn.Player;
				if (p != null && p.Table != null)
					p.Table.OnDisconnect(p);
			}
		}

		void Init(Conn conn, string accountId, string name, string nick, long coin)
		{
			if (conn.Player == null)
			{
				Player p = new Player(this, conn);
				p.AccountId = accountId ?? "";
				lock (Store.Sync)
					p.Account = Store.ById(p.AccountId);
				p.Name = !string.IsNullOrEmpty(name) ? name : !string.IsNullOrEmpty(nick) ? nick : p.Account != null ? p.Account.Name : p.AccountId;
				p.GuestCoin = Math.Max(0, coin);
				conn.Player = p;
			}
			conn.Send(CPacket.create((short)PROTOCOL.USER_INIT_DONE));
		}

		static void Refuse(Conn conn, int code)
		{
			CPacket msg = CPacket.create((short)PROTOCOL.ENTER_ROOM_ERROR);
			msg.push(code);
			conn.Send(msg);
		}

		// 402 blocked (no INIT, or too few coins), 408 the account already sits at a table.
		bool CheckEntry(Conn conn, long minCoin, out Player p)
		{
			p = conn.Player;
			if (p == null)
			{
				Refuse(conn, CommOptionsCodes.Blocked);
				return false;
			}
			if (p.Table != null)
				return false;   // already seated through this connection: nothing to do
			foreach (Channel ch in Channels)
				foreach (Table t in ch.Tables)
					foreach (Player other in t.Seats)
						if (other != null && other != p && other.AccountId == p.AccountId)
						{
							Refuse(conn, CommOptionsCodes.Duplicate);
							return false;
						}
			if (p.Coin < minCoin)
			{
				Refuse(conn, CommOptionsCodes.Blocked);
				return false;
			}
			return true;
		}

		// ENTER_GAME_ROOM_REQ: the fullest table of the level with a free seat, or a new one.
		void EnterAny(Conn conn)
		{
			Channel ch = conn.Channel;
			if (ch.IsPrivate)
			{
				Refuse(conn, CommOptionsCodes.NoRoom);   // private tables are entered by uid
				return;
			}
			int tabStd = Store.TableBets[ch.Level];
			Player p;
			if (!CheckEntry(conn, Table.MinCoinFor(tabStd), out p))
				return;
			Table best = null;
			foreach (Table t in ch.Tables)
				if (!t.Private && t.SeatedCount < Table.SeatCount && (best == null || t.SeatedCount > best.SeatedCount))
					best = t;
			if (best == null)
			{
				best = new Table(this, ch, NewRoomUid(), tabStd, false);
				ch.Tables.Add(best);
			}
			best.Join(p);
		}

		// ENTER_PUBLIC_ROOM / ENTER_PRIVATE_ROOM: the table of this port with that uid (an invite to a
		// private table arrives as ENTER_PUBLIC_ROOM on the private port).
		void EnterByUid(Conn conn, string uid)
		{
			Table table = conn.Channel.Tables.Find(t => t.Uid == uid);
			if (conn.Player == null)
			{
				Refuse(conn, CommOptionsCodes.Blocked);
				return;
			}
			if (table == null)
			{
				if (conn.Player.Table == null)
					Refuse(conn, CommOptionsCodes.NoRoom);
				return;
			}
			Player p;
			if (!CheckEntry(conn, Table.MinCoinFor(table.TabStd), out p))
				return;
			if (table.SeatedCount >= Table.SeatCount)
			{
				Refuse(conn, CommOptionsCodes.NoSeat);
				return;
			}
			table.Join(p);
		}

		// CREATE_PRIVATE_ROOM [bank]: a new private table whose starting bank is the one asked for;
		// the creator must hold it.
		void CreatePrivate(Conn conn, int bank)
		{
			Player p;
			if (!CheckEntry(conn, Math.Max(1, bank), out p))
				return;
			if (bank <= 0)
			{
				Refuse(conn, CommOptionsCodes.Blocked);
				return;
			}
			Table t = new Table(this, conn.Channel, NewRoomUid(), bank, true);
			conn.Channel.Tables.Add(t);
			t.Join(p);
		}

		#endregion
	}

	// The client's CommOptions.ServerDefine.CONNECT_ERROR_* codes.
	static class CommOptionsCodes
	{
		public const int Blocked = 402;
		public const int NoSeat = 404;
		public const int NoRoom = 406;
		public const int Duplicate = 408;
	}

	// One client connection: framed packets in (int16 body size, then the body), a queue of packets out.
	public class Conn
	{
		readonly Game game;
		readonly TcpClient client;
		readonly NetworkStream stream;
		readonly BlockingCollection<byte[]> outbox = new BlockingCollection<byte[]>();
		readonly object closeLock = new object();

		public readonly Channel Channel;
		public Player Player;
		public DateTime LastReceived = DateTime.UtcNow;
		public DateTime NextKeepAlive = DateTime.UtcNow.AddSeconds(1);
		public volatile bool Closed;

		public Conn(Game game, TcpClient client, Channel channel)
		{
			this.game = game;
			this.client = client;
			this.stream = client.GetStream();
			Channel = channel;
		}

		public void Start()
		{
			new Thread(ReadLoop) { IsBackground = true, Name = "game read" }.Start();
			new Thread(WriteLoop) { IsBackground = true, Name = "game write" }.Start();
		}

		public void Send(CPacket msg)
		{
			Send(msg.to_bytes());
		}

		public void Send(byte[] bytes)
		{
			lock (closeLock)
			{
				if (!Closed)
					outbox.Add(bytes);
			}
		}

		public void Close()
		{
			lock (closeLock)
			{
				if (Closed)
					return;
				Closed = true;
				outbox.CompleteAdding();
			}
		}

		void ReadLoop()
		{
			byte[] header = new byte[2];
			try
			{
				while (!Closed)
				{
					Read(header);
					int size = BitConverter.ToUInt16(header, 0);
					byte[] body = new byte[size];
					Read(body);
					if (size < 2)
						continue;
					try
					{
						game.OnPacket(this, new CPacket(body));
					}
					catch (ArgumentException e)
					{
						Console.Error.WriteLine("game: a short or malformed packet: " + e.Message);
					}
					catch (Exception e) when (!(e is IOException))
					{
						Console.Error.WriteLine("game: " + e);
					}
				}
			}
			catch (Exception)
			{
			}
			Close();
			try { client.Close(); } catch (Exception) { }
			game.OnClosed(this);
		}

		void Read(byte[] into)
		{
			for (int got = 0; got < into.Length;)
			{
				int n = stream.Read(into, got, into.Length - got);
				if (n <= 0)
					throw new EndOfStreamException();
				got += n;
			}
		}

		void WriteLoop()
		{
			try
			{
				foreach (byte[] b in outbox.GetConsumingEnumerable())
					stream.Write(b, 0, b.Length);
			}
			catch (Exception)
			{
			}
			Close();
			// Closing the socket ends the reader, which reports the disconnect.
			try { client.Close(); } catch (Exception) { }
		}
	}
}
