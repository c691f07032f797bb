// Stand-in for Boomlagoon JSON's parser: strict JSON (RFC 8259) reader used by JSONObject.Parse and JSONArray.Parse.
using System;
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	class JSONParser
	{
		class ParseError : Exception { public ParseError(string m) : base(m) { } }

		readonly string s;
		int pos, depth;

		JSONParser(string text) { s = text; }

		// Returns the top-level value when the text is one value of the wanted type (whitespace around it allowed),
		// otherwise logs the reason with JSONLogger.Error and returns null.
		internal static JSONValue Parse(string text, JSONValueType wanted)
		{
			if (string.IsNullOrEmpty(text))
			{
				JSONLogger.Error("JSON parse error: empty input");
				return null;
			}
			var p = new JSONParser(text);
			try
			{
				p.SkipWs();
				if (p.pos >= text.Length || p.s[p.pos] != (wanted == JSONValueType.Object ? '{' : '['))
					throw new ParseError("expected " + (wanted == JSONValueType.Object ? "an object" : "an array"));
				JSONValue v = p.Value();
				p.SkipWs();
				if (p.pos != text.Length) throw new ParseError("unexpected text after the end");
				return v;
			}
			catch (ParseError e)
			{
				JSONLogger.Error("JSON parse error at " + p.pos + ": " + e.Message);
				return null;
			}
		}

		void SkipWs()
		{
			while (pos < s.Length && (s[pos] == ' ' || s[pos] == '\t' || s[pos] == '\n' || s[pos] == '\r')) pos++;
		}

		char Peek()
		{
			if (pos >= s.Length) throw new ParseError("unexpected end of input");
			return s[pos];
		}

		void Expect(char c)
		{
			if (Peek() != c) throw new ParseError("expected '" + c + "'");
			pos++;
		}

		JSONValue Value()
		{
			SkipWs();
			char c = Peek();
			switch (c)
			{
				case '{': return new JSONValue(Object());
				case '[': return new JSONValue(Array());
				case '"': return new JSONValue(String());
				case 't': Word("true"); return new JSONValue(true);
				case 'f': Word("false"); return new JSONValue(false);
				case 'n': Word("null"); return new JSONValue(JSONValueType.Null);
				default:
					if (c == '-' || (c >= '0' && c <= '9')) return new JSONValue(Number());
					throw new ParseError("unexpected character '" + c + "'");
			}
		}

		void Word(string w)
		{
			if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0) throw new ParseError("bad literal");
			pos += w.Length;
		}

		JSONObject Object()
		{
			if (++depth > 500) throw new ParseError("nesting too deep");
			var obj = new JSONObject();
			Expect('{');
			SkipWs();
			if (Peek() == '}') { pos++; depth--; return obj; }
			while (true)
			{
				SkipWs();
				string key = String();
				SkipWs();
				Expect(':');
				obj[key] = Value();
				SkipWs();
				if (Peek() == ',') { pos++; continue; }
				Expect('}');
				depth--;
				return obj;
			}
		}

		JSONArray Array()
		{
			if (++depth > 500) throw new ParseError("nesting too deep");
			var arr = new JSONArray();
			Expect('[');
			SkipWs();
			if (Peek() == ']') { pos++; depth--; return arr; }
			while (true)
			{
				arr.Add(Value());
				SkipWs();
				if (Peek() == ',') { pos++; continue; }
				Expect(']');
				depth--;
				return arr;
			}
		}

		string String()
		{
			Expect('"');
			var sb = new StringBuilder();
			while (true)
			{
				char c = Peek();
				pos++;
				if (c == '"') return sb.ToString();
				if (c < ' ') throw new ParseError("control character in string");
				if (c != '\\') { sb.Append(c); continue; }
				char e = Peek();
				pos++;
				switch (e)
				{
					case '"': sb.Append('"'); break;
					case '\\': sb.Append('\\'); break;
					case '/': sb.Append('/'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						int code;
						if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
							throw new ParseError("bad \\u escape");
						sb.Append((char)code);
						pos += 4;
						break;
					default: throw new ParseError("bad escape '\\" + e + "'");
				}
			}
		}

		double Number()
		{
			int start = pos;
			if (s[pos] == '-') pos++;
			if (Peek() == '0') pos++;
			else Digits();
			if (pos < s.Length && s[pos] == '.') { pos++; Digits(); }
			if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E'))
			{
				pos++;
				if (Peek() == '+' || Peek() == '-') pos++;
				Digits();
			}
			return double.Parse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		void Digits()
		{
			if (!char.IsAsciiDigit(Peek())) throw new ParseError("expected a digit");
			while (pos < s.Length && char.IsAsciiDigit(s[pos])) pos++;
		}
	}
}
