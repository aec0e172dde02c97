// Stand-in for FreeNet's Unity network service: a TCP client that raises connected, disconnected and each received packet on the main thread, between frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using FreeNet;
using UnityEngine;

namespace FreeNetUnity
{
	public class CFreeNetUnityService : MonoBehaviour
	{
		public delegate void StatusChangedHandler(NETWORK_EVENT status);
		public delegate void MessageHandler(CPacket msg);

		public StatusChangedHandler appcallback_on_status_changed;
		public MessageHandler appcallback_on_message;

		readonly Queue<Action> events = new Queue<Action>();
		TcpClient client;
		NetworkStream stream;
		volatile bool connected;

		void Raise(Action a) { lock (events) events.Enqueue(a); }

		public void connect(string host, int port)
		{
			disconnect();
			var c = new TcpClient();
			client = c;
			new Thread(() =>
			{
				try
				{
					c.Connect(host, port);
					c.NoDelay = true;
				}
				catch (Exception e) { Debug.Log("connect failed: " + e.Message); return; }
				if (client != c) { c.Close(); return; }
				stream = c.GetStream();
				connected = true;
				Raise(() => appcallback_on_status_changed?.Invoke(NETWORK_EVENT.connected));
				Receive(c, stream);
			}) { IsBackground = true }.Start();
		}

		void Receive(TcpClient c, NetworkStream s)
		{
			try
			{
				var header = new byte[2];
				while (true)
				{
					Read(s, header);
					var body = new byte[BitConverter.ToUInt16(header, 0)];
					Read(s, body);
					var msg = new CPacket(body);
					Raise(() => appcallback_on_message?.Invoke(msg));
				}
			}
			catch (Exception) { }
			if (client == c && connected)
			{
				connected = false;
				Raise(() => appcallback_on_status_changed?.Invoke(NETWORK_EVENT.disconnected));
			}
		}

		static void Read(Stream s, byte[] into)
		{
			for (int got = 0; got < into.Length;)
			{
				int n = s.Read(into, got, into.Length - got);
				if (n <= 0) throw new EndOfStreamException();
				got += n;
			}
		}

		public void send(CPacket msg)
		{
			if (!connected) return;
			byte[] b = msg.to_bytes();
			try { stream.Write(b, 0, b.Length); }
			catch (Exception e) { Debug.Log("send failed: " + e.Message); }
		}

		public bool is_connected() { return connected; }

		public void disconnect()
		{
			bool was = connected;
			connected = false;
			TcpClient c = client;
			client = null;
			c?.Close();
			if (was) Raise(() => appcallback_on_status_changed?.Invoke(NETWORK_EVENT.disconnected));
		}

		void Update()
		{
			while (true)
			{
				Action a;
				lock (events) { if (events.Count == 0) return; a = events.Dequeue(); }
				a();
			}
		}

		void OnDestroy() { disconnect(); }
		void OnApplicationQuit() { disconnect(); }
	}
}
