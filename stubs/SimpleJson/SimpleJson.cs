// Stand-in for SimpleJson (no registry serves it): JsonObject and the (de)serializing the game and
// the Pomelo client use. Parsing is handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public static class SimpleJson
    {
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Objects come back as JsonObject, arrays as JsonArray, whole numbers as long.</summary>
        public static bool TryDeserializeObject(string json, out object obj)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json ?? ""))
                {
                    obj = Convert(doc.RootElement);
                }
                return true;
            }
            catch (JsonException)
            {
                obj = null;
                return false;
            }
        }

        public static object DeserializeObject(string json)
        {
            if (TryDeserializeObject(json, out object obj))
            {
                return obj;
            }
            throw new FormatException("Invalid JSON string");
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        o[p.Name] = Convert(p.Value);
                    }
                    return o;
                case JsonValueKind.Array:
                    var a = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        a.Add(Convert(item));
                    }
                    return a;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string SerializeObject(object json)
        {
            var sb = new StringBuilder();
            Write(sb, json);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object value)
        {
            switch (value)
            {
                case null:
                    sb.Append("null");
                    break;
                case string s:
                    sb.Append(JsonSerializer.Serialize(s, Plain));
                    break;
                case bool b:
                    sb.Append(b ? "true" : "false");
                    break;
                case IDictionary<string, object> dict:
                    sb.Append('{');
                    bool first = true;
                    foreach (var pair in dict)
                    {
                        sb.Append(first ? "" : ",").Append(JsonSerializer.Serialize(pair.Key, Plain)).Append(':');
                        Write(sb, pair.Value);
                        first = false;
                    }
                    sb.Append('}');
                    break;
                // Other collections, including a Dictionary<string, int>, fall through to this
                // branch, so they come out as an array of their key-value pairs; SimpleJson writes
                // non-generic dictionaries as JSON objects.
                case IEnumerable list:
                    sb.Append('[');
                    bool head = true;
                    foreach (object item in list)
                    {
                        sb.Append(head ? "" : ",");
                        Write(sb, item);
                        head = false;
                    }
                    sb.Append(']');
                    break;
                case IFormattable number when value.GetType().IsPrimitive || value is decimal:
                    sb.Append(number.ToString(null, CultureInfo.InvariantCulture));
                    break;
                // Enums and other objects are written as their ToString text in quotes here;
                // SimpleJson writes enums as numbers and plain objects as JSON objects of their
                // public fields and properties.
                default:
                    sb.Append(JsonSerializer.Serialize(value.ToString(), Plain));
                    break;
            }
        }
    }
}
