// Stand-in for the SimpleJSON library: only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	/// <summary>Base of every JSON value. Reading a missing key gives a null-ish node (Value "", AsInt 0) that
	/// attaches itself to its parent the first time something is written to it.</summary>
	public abstract class JSONNode : IEnumerable<JSONNode>
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual JSONNode this[string key]
		{
			// Reading a string key of a node that is not an object gives a lazy node with no
			// parent here, so anything written to it is lost; SimpleJSON's base indexer gives null
			// instead.
			get { return new JSONLazyCreator(null, null); }
			set { }
		}

		public virtual JSONNode this[int index]
		{
			// Reading an index of a node that is neither an array nor an object gives a lazy node
			// with no parent here, where SimpleJSON's base indexer gives null.
			get { return new JSONLazyCreator(null, null); }
			set { }
		}

		public virtual int Count { get { return 0; } }

		/// <summary>Text of a leaf; containers give "" and ignore writes.</summary>
		public virtual string Value
		{
			get { return ""; }
			set { }
		}

		public virtual void Add(JSONNode item) { }

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		// Writes go through Value, so numbers set this way serialize quoted ("5"), which the callers expect.
		public int AsInt
		{
			get
			{
				int i;
				if (int.TryParse(Value, NumberStyles.Integer, Inv, out i)) return i;
				return (int)AsDouble;
			}
			set { Value = value.ToString(Inv); }
		}

		public long AsLong
		{
			get
			{
				long l;
				if (long.TryParse(Value, NumberStyles.Integer, Inv, out l)) return l;
				return (long)AsDouble;
			}
		}

		public float AsFloat
		{
			get { return (float)AsDouble; }
		}

		public double AsDouble
		{
			get
			{
				double d;
				return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? d : 0.0;
			}
		}

		/// <summary>True for a missing key or a JSON null.</summary>
		internal virtual bool IsNullish { get { return false; } }

		internal abstract void Write(StringBuilder sb);

		public override string ToString()
		{
			var sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public virtual IEnumerator<JSONNode> GetEnumerator() { yield break; }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public static implicit operator JSONNode(string s) { return s == null ? JSONData.Null() : new JSONData(s); }

		public static implicit operator string(JSONNode node) { return node is null ? null : node.Value; }

		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool aNull = a is null || a.IsNullish;
			bool bNull = b is null || (b is JSONNode n && n.IsNullish);
			return aNull && bNull;
		}

		public static bool operator !=(JSONNode a, object b) { return !(a == b); }

		public override bool Equals(object obj) { return this == obj; }

		public override int GetHashCode() { return base.GetHashCode(); }

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}

	/// <summary>A JSON object; keys keep their insertion order.</summary>
	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

		int IndexOf(string key) { return items.FindIndex(p => p.Key == key); }

		public override JSONNode this[string key]
		{
			get
			{
				int i = IndexOf(key);
				return i >= 0 ? items[i].Value : new JSONLazyCreator(this, key);
			}
			set { Add(key, value); }
		}

		/// <summary>The value at a position, in insertion order.</summary>
		public override JSONNode this[int index]
		{
			// An index outside the object gives a lazy node here, which reads as "" and 0, where
			// SimpleJSON gives null.
			get { return index >= 0 && index < items.Count ? items[index].Value : new JSONLazyCreator(null, null); }
			set { if (index >= 0 && index < items.Count) items[index] = new KeyValuePair<string, JSONNode>(items[index].Key, value ?? JSONData.Null()); }
		}

		public override int Count { get { return items.Count; } }

		/// <summary>Sets the key, replacing an existing value.</summary>
		public void Add(string key, JSONNode item)
		{
			var pair = new KeyValuePair<string, JSONNode>(key, item ?? JSONData.Null());
			int i = IndexOf(key);
			if (i >= 0) items[i] = pair;
			else items.Add(pair);
		}

		public override IEnumerator<JSONNode> GetEnumerator()
		{
			foreach (var p in items) yield return p.Value;
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				WriteString(sb, items[i].Key);
				sb.Append(':');
				items[i].Value.Write(sb);
			}
			sb.Append('}');
		}
	}

	/// <summary>A JSON array.</summary>
	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			// An index past the end gives a lazy node with no parent here, so a write to it is
			// lost; in SimpleJSON that lazy node belongs to the array, and a write appends to it.
			get { return index >= 0 && index < items.Count ? items[index] : new JSONLazyCreator(null, null); }
			set
			{
				if (index >= 0 && index < items.Count) items[index] = value ?? JSONData.Null();
				else Add(value);
			}
		}

		public override int Count { get { return items.Count; } }

		public override void Add(JSONNode item) { items.Add(item ?? JSONData.Null()); }

		public override IEnumerator<JSONNode> GetEnumerator() { return items.GetEnumerator(); }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	/// <summary>A leaf: a string, or a bare literal (number, true, false, null) as parsed.</summary>
	sealed class JSONData : JSONNode
	{
		string text;	// null only for JSON null
		bool bare;		// written without quotes

		internal JSONData(string value) { text = value; }

		internal static JSONData Literal(string token) { return new JSONData(token) { bare = true }; }

		internal static JSONData Null() { return new JSONData(null) { bare = true }; }

		public override string Value
		{
			get { return text ?? ""; }
			set { text = value; bare = value == null; }
		}

		internal override bool IsNullish { get { return text == null; } }

		internal override void Write(StringBuilder sb)
		{
			if (text == null) sb.Append("null");
			else if (bare) sb.Append(text);
			else WriteString(sb, text);
		}
	}

	/// <summary>What reading a missing key or index gives. Writing to it creates the value in the parent.</summary>
	sealed class JSONLazyCreator : JSONNode
	{
		JSONNode parent;
		readonly string key;
		JSONNode created;

		internal JSONLazyCreator(JSONNode parent, string key)
		{
			this.parent = parent;
			this.key = key;
		}

		T Create<T>(T node) where T : JSONNode
		{
			if (parent is not null) parent[key] = node;
			parent = null;
			created = node;
			return node;
		}

		public override JSONNode this[string k]
		{
			get { return created is not null ? created[k] : new JSONLazyCreator(this, k); }
			set { (created ?? Create(new JSONClass()))[k] = value; }
		}

		public override JSONNode this[int index]
		{
			// With nothing created yet, an index read gives a lazy node with no parent here, so
			// writing through it stores nothing; SimpleJSON's lazy node would create an array
			// holding the written value.
			get { return created is not null ? created[index] : new JSONLazyCreator(null, null); }
			set { (created ?? Create(new JSONArray()))[index] = value; }
		}

		public override int Count { get { return created is not null ? created.Count : 0; } }

		public override string Value
		{
			get { return created is not null ? created.Value : ""; }
			set
			{
				if (created is not null) created.Value = value;
				else Create(new JSONData(value));
			}
		}

		public override void Add(JSONNode item) { (created ?? Create(new JSONArray())).Add(item); }

		/// <summary>A missing value reads as an empty array, so loops over it simply do nothing.</summary>
		public override JSONArray AsArray { get { return created is not null ? created.AsArray : new JSONArray(); } }

		internal override bool IsNullish { get { return created is null || created.IsNullish; } }

		public override IEnumerator<JSONNode> GetEnumerator()
		{
			return created is not null ? created.GetEnumerator() : base.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			if (created is not null) created.Write(sb);
		}
	}

	/// <summary>Entry point for parsing JSON text.</summary>
	public static class JSON
	{
		/// <summary>Parses JSON text; null or blank text gives null, malformed text throws FormatException.</summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrWhiteSpace(text)) return null;
			var p = new Parser(text);
			JSONNode node = p.ReadValue();
			p.SkipSpace();
			if (p.pos < text.Length) throw p.Error("unexpected text after the value");
			return node;
		}

		sealed class Parser
		{
			readonly string s;
			internal int pos;

			internal Parser(string text) { s = text; }

			internal FormatException Error(string what)
			{
				return new FormatException("JSON parse error at " + pos + ": " + what);
			}

			internal void SkipSpace()
			{
				while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
			}

			char Peek()
			{
				SkipSpace();
				if (pos >= s.Length) throw Error("unexpected end of text");
				return s[pos];
			}

			void Expect(char c)
			{
				if (Peek() != c) throw Error("expected '" + c + "'");
				pos++;
			}

			internal JSONNode ReadValue()
			{
				char c = Peek();
				if (c == '{') return ReadObject();
				if (c == '[') return ReadArray();
				if (c == '"') return new JSONData(ReadString());
				return ReadLiteral();
			}

			JSONClass ReadObject()
			{
				var obj = new JSONClass();
				Expect('{');
				if (Peek() == '}') { pos++; return obj; }
				while (true)
				{
					if (Peek() != '"') throw Error("expected a key");
					string key = ReadString();
					Expect(':');
					obj.Add(key, ReadValue());
					char c = Peek();
					pos++;
					if (c == '}') return obj;
					if (c != ',') throw Error("expected ',' or '}'");
				}
			}

			JSONArray ReadArray()
			{
				var arr = new JSONArray();
				Expect('[');
				if (Peek() == ']') { pos++; return arr; }
				while (true)
				{
					arr.Add(ReadValue());
					char c = Peek();
					pos++;
					if (c == ']') return arr;
					if (c != ',') throw Error("expected ',' or ']'");
				}
			}

			string ReadString()
			{
				pos++;	// opening quote
				var sb = new StringBuilder();
				while (true)
				{
					if (pos >= s.Length) throw Error("unterminated string");
					char c = s[pos++];
					if (c == '"') return sb.ToString();
					if (c != '\\') { sb.Append(c); continue; }
					if (pos >= s.Length) throw Error("unterminated string");
					char e = s[pos++];
					switch (e)
					{
						case '"': case '\\': case '/': sb.Append(e); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u':
							int code;
							if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
								throw Error("bad \\u escape");
							sb.Append((char)code);
							pos += 4;
							break;
						default: throw Error("bad escape '\\" + e + "'");
					}
				}
			}

			JSONNode ReadLiteral()
			{
				int start = pos;
				while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '-' || s[pos] == '+' || s[pos] == '.'))
					pos++;
				string token = s.Substring(start, pos - start);
				if (token == "null") return JSONData.Null();
				if (token == "true" || token == "false") return JSONData.Literal(token);
				double d;
				if (token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return JSONData.Literal(token);
				pos = start;
				throw Error("unexpected character '" + s[pos] + "'");
			}
		}
	}
}
