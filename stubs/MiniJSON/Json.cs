// Stands in for MiniJSON's Json, handing the work on to System.Text.Json: Deserialize gives objects
// as Dictionary<string, object>, arrays as List<object>, integers as long, reals as double, true,
// false and null, or null for invalid input; Serialize writes dictionaries, lists, strings, bools,
// numbers and null, and any other value as the string of its ToString().
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try {
				using (JsonDocument document = JsonDocument.Parse(json)) {
					return ToObject(document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		private static object ToObject(JsonElement element)
		{
			switch (element.ValueKind) {
				case JsonValueKind.Object:
					var table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject()) {
						table[property.Name] = ToObject(property.Value);
					}
					return table;
				case JsonValueKind.Array:
					var array = new List<object>();
					foreach (JsonElement item in element.EnumerateArray()) {
						array.Add(ToObject(item));
					}
					return array;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					long integer;
					if (element.TryGetInt64(out integer)) return integer;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (var stream = new MemoryStream()) {
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) {
					Write(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		private static void Write(Utf8JsonWriter writer, object value)
		{
			if (value == null) {
				writer.WriteNullValue();
			} else if (value is string) {
				writer.WriteStringValue((string)value);
			} else if (value is bool) {
				writer.WriteBooleanValue((bool)value);
			} else if (value is IDictionary) {
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value) {
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			} else if (value is IList) {
				writer.WriteStartArray();
				foreach (object item in (IList)value) {
					Write(writer, item);
				}
				writer.WriteEndArray();
			} else if (value is char) {
				writer.WriteStringValue(value.ToString());
			} else if (value is float) {
				writer.WriteNumberValue((float)value);
			} else if (value is double || value is decimal) {
				writer.WriteNumberValue(Convert.ToDouble(value));
			} else if (value is ulong) {
				writer.WriteNumberValue((ulong)value);
			} else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort) {
				writer.WriteNumberValue(Convert.ToInt64(value));
			} else {
				writer.WriteStringValue(value.ToString());
			}
		}
	}
}
