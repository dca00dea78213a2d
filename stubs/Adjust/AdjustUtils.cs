// Replacement for the Adjust SDK's com.adjust.sdk.AdjustUtils, written from its callers
// (src/com/adjust/sdk/AdjustSessionSuccess.cs and AdjustSessionFailure.cs): the map keys of a session
// report, reading a value from a map or a JSON node, copying a JSON object into a dictionary, and
// writing that dictionary back as compact JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SimpleJSON;

namespace com.adjust.sdk
{
	public class AdjustUtils
	{
		public const string KeyAdid = "adid";
		public const string KeyMessage = "message";
		public const string KeyTimestamp = "timestamp";
		public const string KeyWillRetry = "willRetry";
		public const string KeyJsonResponse = "jsonResponse";

		// The value under key, or null when the map is null or lacks the key.
		public static string TryGetValue(Dictionary<string, string> dictionary, string key)
		{
			string value;
			if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value))
				return null;
			return value;
		}

		// The text of node[key] (a string, number or bool as written), or null when the node or member is missing.
		public static string GetJsonString(JSONNode node, string key)
		{
			if (node == null)
				return null;
			JSONNode value = node[key];
			if (value == null)
				return null;
			return value.Value;
		}

		// Copies each member of jsonObject into output: a nested object becomes a nested
		// Dictionary<string, object>, an array a List<object>, JSON null a null, anything else its text.
		// A null jsonObject adds nothing.
		public static void WriteJsonResponseDictionary(JSONObject jsonObject, Dictionary<string, object> output)
		{
			if (jsonObject == null || output == null)
				return;
			foreach (KeyValuePair<string, JSONNode> pair in jsonObject)
				output[pair.Key] = ToObject(pair.Value);
		}

		static object ToObject(JSONNode node)
		{
			if (node == null)
				return null;
			if (node.AsObject != null)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				WriteJsonResponseDictionary(node.AsObject, dictionary);
				return dictionary;
			}
			if (node.AsArray != null)
			{
				List<object> list = new List<object>();
				foreach (JSONNode item in node.Children)
					list.Add(ToObject(item));
				return list;
			}
			return node.Value;
		}

		// Compact JSON text of the dictionary, e.g. {"a":"1","b":{"c":"x"}}; "" for null.
		public static string GetJsonResponseCompact(Dictionary<string, object> dictionary)
		{
			if (dictionary == null)
				return "";
			StringBuilder sb = new StringBuilder();
			WriteValue(sb, dictionary);
			return sb.ToString();
		}

		static void WriteValue(StringBuilder sb, object value)
		{
			if (value == null)
			{
				sb.Append("null");
			}
			else if (value is string s)
			{
				sb.Append(JSONNode.Quote(s));
			}
			else if (value is bool b)
			{
				sb.Append(b ? "true" : "false");
			}
			else if (value is IDictionary<string, object> dictionary)
			{
				sb.Append('{');
				bool first = true;
				foreach (KeyValuePair<string, object> pair in dictionary)
				{
					if (!first)
						sb.Append(',');
					first = false;
					sb.Append(JSONNode.Quote(pair.Key)).Append(':');
					WriteValue(sb, pair.Value);
				}
				sb.Append('}');
			}
			else if (value is IList list)
			{
				sb.Append('[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0)
						sb.Append(',');
					WriteValue(sb, list[i]);
				}
				sb.Append(']');
			}
			else if (value is IConvertible number && !(value is char) && !(value is DateTime))
			{
				sb.Append(Convert.ToString(number, CultureInfo.InvariantCulture));
			}
			else
			{
				sb.Append(JSONNode.Quote(value.ToString()));
			}
		}
	}
}
