// Stand-in for the SimpleJSON library's JSONNode (and its object, array and value nodes), written from
// its callers (src/SimpleJSON/JSON.cs, the Adjust session classes, AdjustUtils) and standing on System.Text.Json.
// Parse returns null for null, empty or unparsable text and for the JSON literal null; a missing key
// gives null; a JSON null inside an object or array is kept as a null entry.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
	public abstract class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
	{
		// Member by name; null when this is not an object or has no such member.
		public virtual JSONNode this[string aKey] { get { return null; } }

		// Text of a string, number ("1.5" as written) or bool ("true"/"false"); "" for objects and arrays.
		public virtual string Value { get { return ""; } }

		public JSONObject AsObject { get { return this as JSONObject; } }

		public JSONArray AsArray { get { return this as JSONArray; } }

		// Member values of an object or elements of an array.
		public IEnumerable<JSONNode> Children
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> pair in this)
					yield return pair.Value;
			}
		}

		// An object yields its members in order; an array yields its elements with "" as key.
		public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			yield break;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		// Compact JSON text of this node.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal abstract void Write(StringBuilder sb);

		internal static void Write(StringBuilder sb, JSONNode node)
		{
			if (node == null)
				sb.Append("null");
			else
				node.Write(sb);
		}

		// Quotes and escapes a string as JSON.
		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length + 2);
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
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
			return sb.ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
					return From(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONObject obj = new JSONObject();
					foreach (JsonProperty p in e.EnumerateObject())
						obj.Set(p.Name, From(p.Value));
					return obj;
				case JsonValueKind.Array:
					JSONArray arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
						arr.Add(From(item));
					return arr;
				case JsonValueKind.String:
					return new JSONString(e.GetString());
				case JsonValueKind.Number:
					return new JSONNumber(e.GetRawText());
				case JsonValueKind.True:
					return new JSONBool(true);
				case JsonValueKind.False:
					return new JSONBool(false);
				default:
					return null;
			}
		}
	}

	public class JSONObject : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

		// A repeated name keeps its first place and takes the last value, as JSON readers commonly do.
		internal void Set(string key, JSONNode value)
		{
			for (int i = 0; i < members.Count; i++)
			{
				if (members[i].Key == key)
				{
					members[i] = new KeyValuePair<string, JSONNode>(key, value);
					return;
				}
			}
			members.Add(new KeyValuePair<string, JSONNode>(key, value));
		}

		public override JSONNode this[string aKey]
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> pair in members)
					if (pair.Key == aKey)
						return pair.Value;
				return null;
			}
		}

		public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			return members.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < members.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				sb.Append(Quote(members[i].Key)).Append(':');
				Write(sb, members[i].Value);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		internal void Add(JSONNode item)
		{
			items.Add(item);
		}

		public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
		{
			foreach (JSONNode item in items)
				yield return new KeyValuePair<string, JSONNode>("", item);
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				Write(sb, items[i]);
			}
			sb.Append(']');
		}
	}

	internal sealed class JSONString : JSONNode
	{
		readonly string data;

		internal JSONString(string aData)
		{
			data = aData ?? "";
		}

		public override string Value { get { return data; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append(Quote(data));
		}
	}

	internal sealed class JSONNumber : JSONNode
	{
		readonly string text;

		internal JSONNumber(string rawText)
		{
			text = rawText;
		}

		public override string Value { get { return text; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append(text);
		}
	}

	internal sealed class JSONBool : JSONNode
	{
		readonly bool data;

		internal JSONBool(bool aData)
		{
			data = aData;
		}

		public override string Value { get { return data ? "true" : "false"; } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append(Value);
		}
	}
}
