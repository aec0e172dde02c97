// Stand-in for Facebook's MiniJSON: only the Json.Deserialize / Json.Serialize calls the game's scripts make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	/// <summary>JSON to and from plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;,
	/// string, long (whole numbers), double, bool and null.</summary>
	public static class Json
	{
		static readonly JsonDocumentOptions Options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
		};

		/// <summary>Parses JSON text; gives null for null, blank or malformed text.</summary>
		public static object Deserialize(string json)
		{
			if (string.IsNullOrWhiteSpace(json)) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json, Options))
					return Convert(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = Convert(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(Convert(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		/// <summary>Writes IDictionary, IList (any IEnumerable), string, bool, numbers and null as JSON text;
		/// anything else is written as its ToString() text.</summary>
		public static string Serialize(object obj)
		{
			var sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string s)
			{
				WriteString(sb, s);
			}
			else if (value is bool b)
			{
				sb.Append(b ? "true" : "false");
			}
			else if (value is IDictionary dict)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, entry.Key.ToString());
					sb.Append(':');
					Write(sb, entry.Value);
				}
				sb.Append('}');
			}
			else if (value is IEnumerable items)
			{
				sb.Append('[');
				bool first = true;
				foreach (object item in items)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
			}
			else if (value is double d)
			{
				WriteDouble(sb, d);
			}
			else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
				|| value is long || value is ulong)
			{
				sb.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
			}
			else
			{
				// A float or decimal falls through to here and is written as a quoted string,
				// while MiniJSON writes both as numbers.
				WriteString(sb, value.ToString());
			}
		}

		static void WriteDouble(StringBuilder sb, double d)
		{
			// NaN and infinity become null here, while MiniJSON writes them as the bare text NaN
			// or Infinity.
			if (double.IsNaN(d) || double.IsInfinity(d)) sb.Append("null");
			else sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
		}

		static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append(JsonSerializer.Serialize(s, Relaxed));
		}
	}
}
