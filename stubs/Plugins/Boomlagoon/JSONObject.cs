// Stand-in for Boomlagoon JSON's JSONObject: an ordered string -> JSONValue map that parses and writes JSON text.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Boomlagoon.JSON
{
	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();
		readonly List<string> order = new List<string>();

		// A missing key gives null.
		public JSONValue this[string key]
		{
			get { JSONValue v; return values.TryGetValue(key, out v) ? v : null; }
			set { if (!values.ContainsKey(key)) order.Add(key); values[key] = value; }
		}

		public int Count { get { return order.Count; } }

		// Adds the pair, or replaces the value of a key already present.
		public void Add(string key, JSONValue value) { this[key] = value; }

		public bool ContainsKey(string key) { return values.ContainsKey(key); }

		public void Remove(string key) { if (values.Remove(key)) order.Remove(key); }

		public void Clear() { values.Clear(); order.Clear(); }

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
		{
			foreach (string key in order.ToArray()) yield return new KeyValuePair<string, JSONValue>(key, values[key]);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		// Parses a JSON object text; on bad input reports through JSONLogger.Error and returns null.
		public static JSONObject Parse(string text)
		{
			JSONValue v = JSONParser.Parse(text, JSONValueType.Object);
			return v == null ? null : v.Obj;
		}

		public override string ToString()
		{
			var sb = new StringBuilder("{");
			for (int i = 0; i < order.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONValue v = values[order[i]];
				sb.Append(JSONValue.Quote(order[i])).Append(':').Append(v == null ? "null" : v.ToString());
			}
			return sb.Append('}').ToString();
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		readonly List<JSONValue> values = new List<JSONValue>();

		public JSONValue this[int index]
		{
			get { return values[index]; }
			set { values[index] = value; }
		}

		public int Length { get { return values.Count; } }

		public void Add(JSONValue value) { values.Add(value); }

		public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		// Parses a JSON array text; on bad input reports through JSONLogger.Error and returns null.
		public static JSONArray Parse(string text)
		{
			JSONValue v = JSONParser.Parse(text, JSONValueType.Array);
			return v == null ? null : v.Array;
		}

		public override string ToString()
		{
			var sb = new StringBuilder("[");
			for (int i = 0; i < values.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(values[i] == null ? "null" : values[i].ToString());
			}
			return sb.Append(']').ToString();
		}
	}
}
