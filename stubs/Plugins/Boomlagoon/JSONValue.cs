// Stand-in for Boomlagoon JSON's JSONValue/JSONValueType: one JSON value (string, number, object, array, boolean or null).
using System.Globalization;

namespace Boomlagoon.JSON
{
	public enum JSONValueType { String, Number, Object, Array, Boolean, Null }

	public class JSONValue
	{
		public JSONValueType Type { get; private set; }
		public string Str { get; set; }
		public double Number { get; set; }
		public JSONObject Obj { get; set; }
		public JSONArray Array { get; set; }
		public bool Boolean { get; set; }

		public JSONValue(JSONValueType type) { Type = type; }
		public JSONValue(string str) { if (str == null) Type = JSONValueType.Null; else { Type = JSONValueType.String; Str = str; } }
		public JSONValue(double number) { Type = JSONValueType.Number; Number = number; }
		public JSONValue(bool boolean) { Type = JSONValueType.Boolean; Boolean = boolean; }
		public JSONValue(JSONObject obj) { if (obj == null) Type = JSONValueType.Null; else { Type = JSONValueType.Object; Obj = obj; } }
		public JSONValue(JSONArray array) { if (array == null) Type = JSONValueType.Null; else { Type = JSONValueType.Array; Array = array; } }

		public static implicit operator JSONValue(string str) { return new JSONValue(str); }
		public static implicit operator JSONValue(double number) { return new JSONValue(number); }
		public static implicit operator JSONValue(bool boolean) { return new JSONValue(boolean); }
		public static implicit operator JSONValue(JSONObject obj) { return new JSONValue(obj); }
		public static implicit operator JSONValue(JSONArray array) { return new JSONValue(array); }

		// JSON text of the value: strings quoted and escaped, numbers in invariant culture, null as "null".
		public override string ToString()
		{
			switch (Type)
			{
				case JSONValueType.String: return Quote(Str);
				case JSONValueType.Number: return Number.ToString(CultureInfo.InvariantCulture);
				case JSONValueType.Object: return Obj.ToString();
				case JSONValueType.Array: return Array.ToString();
				case JSONValueType.Boolean: return Boolean ? "true" : "false";
				default: return "null";
			}
		}

		internal static string Quote(string s)
		{
			var sb = new System.Text.StringBuilder(s.Length + 2);
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
						break;
				}
			}
			return sb.Append('"').ToString();
		}
	}
}
