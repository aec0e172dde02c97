/*
 * A second client at the table, connected by TCP, that announces itself with USER_INIT (account
 * id, the name twice, coin) and then sends and takes protocol packets. A background thread reads
 * length-prefixed packets into a list shared under a lock, and Next removes the first one of a
 * wanted id while running the host between scans. Packets of other ids stay queued for later
 * calls, so replies can be taken in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using FreeNet;
using LormeTec;

/// <summary>A second player at the table, played through the game server's protocol.</summary>
public class Seat : IDisposable
{
	readonly TcpClient client = new TcpClient();
	readonly NetworkStream stream;
	/// <summary>
	/// Arrival order; read by the receiving thread and Next, always under a lock on the list
	/// itself.
	/// </summary>
	readonly List<CPacket> received = new List<CPacket>();

	public Seat(string host, int port, string accountId, string name, long coin)
	{
		client.Connect(host, port);
		stream = client.GetStream();
		new Thread(Receive) { IsBackground = true }.Start();
		CPacket init = CPacket.create((short)PROTOCOL.USER_INIT);
		init.push(accountId);
		init.push(name);
		init.push(name);
		init.push_int64(coin);
		Send(init);
	}

	void Receive()
	{
		// The loop ends only by an exception, such as the peer closing or Dispose closing the
		// client, and the thread then stops quietly.
		try
		{
			var header = new byte[2];
			while (true)
			{
				Read(header);
				var body = new byte[BitConverter.ToUInt16(header, 0)];
				Read(body);
				var p = new CPacket(body);
				// Popping the id here lets Next match on protocol_id and leaves only the payload
				// for callers.
				p.pop_protocol_id();
				lock (received) received.Add(p);
			}
		}
		catch (Exception) { }
	}

	void Read(byte[] into)
	{
		for (int got = 0; got < into.Length;)
		{
			int n = stream.Read(into, got, into.Length - got);
			// A zero-byte read means the connection closed.
			if (n <= 0) throw new EndOfStreamException();
			got += n;
		}
	}

	public void Send(CPacket p) { byte[] b = p.to_bytes(); stream.Write(b, 0, b.Length); }

	public void Send(PROTOCOL id, params object[] values)
	{
		CPacket p = CPacket.create((short)id);
		foreach (object v in values)
			if (v is string s) p.push(s); else p.push((int)v);
		Send(p);
	}

	/// <summary>Takes the next packet of that id, waiting for it; null after the time-out.</summary>
	public CPacket Next(PROTOCOL id, float seconds = 30f)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end)
		{
			lock (received)
			{
				int i = received.FindIndex(p => p.protocol_id == (short)id);
				if (i >= 0) { CPacket p = received[i]; received.RemoveAt(i); return p; }
			}
			// Between scans the host runs for 0.1 s rather than the thread sleeping.
			Host.Run(0.1f, null, false);
		}
		return null;
	}

	public void Dispose() { client.Close(); }
}
