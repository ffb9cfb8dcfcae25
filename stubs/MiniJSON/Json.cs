// Stand-in for MiniJSON's Json: JSON text to and from Dictionary<string,object> / List<object>, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Objects come back as Dictionary<string,object>, arrays as List<object>, whole numbers as long,
		// other numbers as double; text that is not JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
					return Read(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						table[property.Name] = Read(property.Value);
					return table;
				case JsonValueKind.Array:
					List<object> array = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						array.Add(Read(item));
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					string raw = element.GetRawText();
					long whole;
					// A whole number too big for a long comes back here as a double, while
					// MiniJSON gives 0, since its failed long parse leaves 0.
					if (raw.IndexOfAny(new char[] { '.', 'e', 'E' }) == -1 && element.TryGetInt64(out whole))
						return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		// Dictionaries become objects (keys by ToString), lists arrays, numbers and bools themselves,
		// anything else its ToString() as a string.
		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
					Write(writer, obj);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null)
				writer.WriteNullValue();
			else if (value is string)
				writer.WriteStringValue((string)value);
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
					Write(writer, item);
				writer.WriteEndArray();
			}
			else if (value is char)
				writer.WriteStringValue(value.ToString());
			else if (value is float)
				writer.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture), true);
			else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort || value is ulong)
				writer.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture), true);
			else if (value is double || value is decimal)
				writer.WriteRawValue(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture), true);
			else
				writer.WriteStringValue(value.ToString());
		}
	}
}
