// Stand-in for the MiniJSON library (MiniJSON.Json.Deserialize), built on System.Text.Json
// (not the original library). Values come back as MiniJSON gives them: objects as
// Dictionary<string, object>, arrays as List<object>, integers as long, other numbers as double.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		static readonly JsonDocumentOptions options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip,
		};

		// Null for null or invalid text.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json, options))
					return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> table = new Dictionary<string, object>();
					foreach (JsonProperty property in element.EnumerateObject())
						table[property.Name] = Convert(property.Value);
					return table;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(Convert(item));
					return list;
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
	}
}
