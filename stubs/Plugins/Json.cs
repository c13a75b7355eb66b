// Stand-in for the RMiniJSON plugin: Json.Serialize and Json.Deserialize, handed on to System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace RMiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string Serialize(object obj)
		{
			if (obj == null) return "null";
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		// As MiniJSON: objects become Dictionary<string, object>, arrays List<object>, numbers long or
		// double, and text that is not JSON gives null.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Value(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement x in e.EnumerateArray()) l.Add(Value(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
			}
			return null;
		}
	}
}
