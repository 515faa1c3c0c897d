// Stand-in for the Valvivel.JSON.JSONObject library (a JSON tree in the style of Unity's JSONObject): parses with
// System.Text.Json, prints JSON. A number keeps its text in `str` and a string that reads as a number has it in `n`,
// because the callers read `.str == "1"` / int.Parse(.str) on server fields and `.n` on saved counts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Valvivel.JSON
{
	public class JSONObject
	{
		public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

		public Type type = Type.NULL;
		public List<JSONObject> list;
		public List<string> keys;
		public string str;
		public float n;
		public bool b;

		public JSONObject() { }

		public JSONObject(Type t)
		{
			type = t;
			if (t == Type.ARRAY || t == Type.OBJECT) list = new List<JSONObject>();
			if (t == Type.OBJECT) keys = new List<string>();
		}

		/// <summary>
		/// maxDepth, storeExcessLevels and strict are ignored here, and any text System.Text.Json
		/// rejects leaves a NULL object; Unity's JSONObject uses maxDepth to stop parsing at a
		/// depth and strict to refuse loose JSON.
		/// </summary>
		public JSONObject(string json, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
		{
			if (string.IsNullOrWhiteSpace(json)) return;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					Load(doc.RootElement);
			}
			catch (JsonException)
			{
				type = Type.NULL;
			}
		}

		private JSONObject(JsonElement e) { Load(e); }

		private void Load(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>();
					foreach (JsonProperty p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
					break;
				case JsonValueKind.Array:
					type = Type.ARRAY; list = new List<JSONObject>();
					foreach (JsonElement c in e.EnumerateArray()) list.Add(new JSONObject(c));
					break;
				case JsonValueKind.String: SetString(e.GetString()); break;
				case JsonValueKind.Number:
					type = Type.NUMBER; str = e.GetRawText();
					n = float.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
					break;
				case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
				default: type = Type.NULL; break;
			}
		}

		private void SetString(string s)
		{
			type = Type.STRING; str = s;
			float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out n);
		}

		private static JSONObject StringObject(string s) { JSONObject o = new JSONObject(); o.SetString(s); return o; }

		private static JSONObject NumberObject(float v, string text)
		{
			JSONObject o = new JSONObject(); o.type = Type.NUMBER; o.n = v; o.str = text; return o;
		}

		private static JSONObject BoolObject(bool v) { JSONObject o = new JSONObject(); o.type = Type.BOOL; o.b = v; return o; }

		public bool IsString { get { return type == Type.STRING; } }

		public int Count { get { return list == null ? 0 : list.Count; } }

		public JSONObject this[int index] { get { return list != null && index >= 0 && index < list.Count ? list[index] : null; } }

		public JSONObject this[string name] { get { return GetField(name); } }

		public JSONObject GetField(string name)
		{
			if (type != Type.OBJECT || keys == null) return null;
			int i = keys.IndexOf(name);
			return i >= 0 && i < list.Count ? list[i] : null;
		}

		public void Add(JSONObject obj)
		{
			if ((object)obj == null) return;
			// Adding to an OBJECT keeps it an OBJECT and gives the new child its index as key (a
			// third child gets "2"); Unity's JSONObject instead turns the object into an ARRAY.
			if (type != Type.ARRAY && type != Type.OBJECT) { type = Type.ARRAY; keys = null; }
			if (list == null) list = new List<JSONObject>();
			list.Add(obj);
			if (type == Type.OBJECT) keys.Add(list.Count - 1 + "");
		}

		public void Add(string s) { Add(StringObject(s)); }

		public void AddField(string name, JSONObject obj)
		{
			if ((object)obj == null) obj = new JSONObject();
			if (type != Type.OBJECT)
			{
				if (list == null) list = new List<JSONObject>();
				keys = new List<string>();
				for (int i = 0; i < list.Count; i++) keys.Add(i + "");
				type = Type.OBJECT;
			}
			keys.Add(name);
			list.Add(obj);
		}

		public void AddField(string name, string s) { AddField(name, StringObject(s)); }
		public void AddField(string name, int v) { AddField(name, NumberObject(v, v.ToString(CultureInfo.InvariantCulture))); }
		public void AddField(string name, float v) { AddField(name, NumberObject(v, v.ToString("R", CultureInfo.InvariantCulture))); }
		public void AddField(string name, bool v) { AddField(name, BoolObject(v)); }

		public void SetField(string name, JSONObject obj)
		{
			if (type == Type.OBJECT && keys != null)
			{
				int i = keys.IndexOf(name);
				if (i >= 0) { list[i] = (object)obj == null ? new JSONObject() : obj; return; }
			}
			AddField(name, obj);
		}

		public void SetField(string name, string s) { SetField(name, StringObject(s)); }
		public void SetField(string name, int v) { SetField(name, NumberObject(v, v.ToString(CultureInfo.InvariantCulture))); }
		public void SetField(string name, float v) { SetField(name, NumberObject(v, v.ToString("R", CultureInfo.InvariantCulture))); }
		public void SetField(string name, bool v) { SetField(name, BoolObject(v)); }

		public void Clear()
		{
			type = Type.NULL;
			if (list != null) list.Clear();
			if (keys != null) keys.Clear();
			str = null; n = 0; b = false;
		}

		/// <summary>
		/// Unlike Unity's JSONObject, which drops nested values with a warning and writes numbers
		/// and bools as n and b in C# text, this gives nested values as compact JSON, numbers as
		/// their stored text and bools as "true"/"false", and a later duplicate key overwrites the
		/// earlier one instead of throwing.
		/// </summary>
		public Dictionary<string, string> ToDictionary()
		{
			if (type != Type.OBJECT) return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			for (int i = 0; i < list.Count; i++)
			{
				JSONObject v = list[i];
				switch (v.type)
				{
					case Type.STRING: case Type.NUMBER: d[keys[i]] = v.str; break;
					case Type.BOOL: d[keys[i]] = v.b ? "true" : "false"; break;
					case Type.NULL: break;
					default: d[keys[i]] = v.Print(false); break;
				}
			}
			return d;
		}

		public string Print(bool pretty = false)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, pretty, 0);
			return sb.ToString();
		}

		public override string ToString() { return Print(false); }

		public string ToString(bool pretty) { return Print(pretty); }

		private void Write(StringBuilder sb, bool pretty, int depth)
		{
			switch (type)
			{
				case Type.STRING: Quote(sb, str); return;
				case Type.NUMBER: sb.Append(str ?? n.ToString("R", CultureInfo.InvariantCulture)); return;
				case Type.BOOL: sb.Append(b ? "true" : "false"); return;
				case Type.NULL: sb.Append("null"); return;
			}
			bool obj = type == Type.OBJECT;
			sb.Append(obj ? '{' : '[');
			int count = list == null ? 0 : list.Count;
			for (int i = 0; i < count; i++)
			{
				if (i > 0) sb.Append(',');
				if (pretty) sb.Append('\n').Append('\t', depth + 1);
				if (obj) { Quote(sb, keys[i]); sb.Append(pretty ? ": " : ":"); }
				list[i].Write(sb, pretty, depth + 1);
			}
			if (pretty && count > 0) sb.Append('\n').Append('\t', depth);
			sb.Append(obj ? '}' : ']');
		}

		private static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s ?? "")
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		public static implicit operator bool(JSONObject o) { return (object)o != null; }
	}
}
