// Stand-in for the RMiniJSON plugin: Json.Serialize, handed on to System.Text.Json.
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
	}
}
