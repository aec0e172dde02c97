// Stand-in for FreeNet's CPacket: a length-framed packet (int16 body size, then an int16 protocol id and the pushed values, little-endian; a string is an int16 byte length and UTF-8).
using System;
using System.Collections.Generic;
using System.Text;

namespace FreeNet
{
	public class CPacket
	{
		readonly List<byte> buffer = new List<byte>();
		int position;

		public short protocol_id { get; private set; }

		public static CPacket create(short protocol_id)
		{
			var p = new CPacket { protocol_id = protocol_id };
			p.push(protocol_id);
			return p;
		}

		/// <summary>A received packet from its body (protocol id first).</summary>
		public CPacket(byte[] body) { buffer.AddRange(body); }
		public CPacket() { }

		/// <summary>The bytes that go on the wire: the body size, then the body.</summary>
		public byte[] to_bytes()
		{
			var all = new List<byte>(BitConverter.GetBytes((short)buffer.Count));
			all.AddRange(buffer);
			return all.ToArray();
		}

		public short pop_protocol_id() { protocol_id = pop_int16(); return protocol_id; }
		public short pop_int16() { short v = BitConverter.ToInt16(Take(2), 0); return v; }
		public int pop_int32() { return BitConverter.ToInt32(Take(4), 0); }
		public long pop_int64() { return BitConverter.ToInt64(Take(8), 0); }
		public string pop_string()
		{
			int len = pop_int16();
			return Encoding.UTF8.GetString(Take(len));
		}
		byte[] Take(int n)
		{
			byte[] b = buffer.GetRange(position, n).ToArray();
			position += n;
			return b;
		}

		public void push(short data) { buffer.AddRange(BitConverter.GetBytes(data)); }
		public void push(int data) { buffer.AddRange(BitConverter.GetBytes(data)); }
		public void push_int64(long data) { buffer.AddRange(BitConverter.GetBytes(data)); }
		public void push(string data)
		{
			byte[] b = Encoding.UTF8.GetBytes(data ?? "");
			push((short)b.Length);
			buffer.AddRange(b);
		}
	}
}
