// Stand-in for the MiniJSON script: JSON to and from Hashtable, ArrayList, double, string, bool and null, through System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	public static object JsonDecode(string json)
	{
		// Null or invalid JSON makes this throw, whereas the MiniJSON script's JsonDecode returns
		// null.
		using (JsonDocument doc = JsonDocument.Parse(json))
		{
			return read(doc.RootElement);
		}
	}

	public static string JsonEncode(object json)
	{
		MemoryStream stream = new MemoryStream();
		using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
		{
			write(writer, json);
		}
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	private static object read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable hash = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					hash[p.Name] = read(p.Value);
				}
				return hash;
			case JsonValueKind.Array:
				ArrayList array = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
				{
					array.Add(read(item));
				}
				return array;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
		}
		return null;
	}

	private static void write(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string) value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool) value);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary) value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				write(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (object item in (IList) value)
			{
				write(writer, item);
			}
			writer.WriteEndArray();
		}
		else if (value is float)
		{
			writer.WriteNumberValue((float) value);
		}
		else
		{
			writer.WriteNumberValue(Convert.ToDouble(value));
		}
	}
}
