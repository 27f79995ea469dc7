// Stand-in for Live2D's JSON reader (live2d.Json and live2d.Value): parsing is handed to System.Text.Json; a Value answers the reads the game makes on a model description.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using live2d.error;

namespace live2d
{
	public class Json
	{
		public static Value parseFromBytes(char[] buf)
		{
			// Live2D's files may carry a byte order mark, comments and trailing commas.
			string text = new string(buf).TrimStart('\uFEFF');
			JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			try
			{
				using (JsonDocument document = JsonDocument.Parse(text, options))
				{
					return new Value(document.RootElement.Clone());
				}
			}
			catch (JsonException e)
			{
				throw new Live2DException("JSON could not be read: " + e.Message, e);
			}
		}
	}

	public class Value
	{
		readonly JsonElement element;

		internal Value(JsonElement element)
		{
			this.element = element;
		}

		// The member of an object by key; null when there is none.
		public Value get(string key)
		{
			JsonElement member;
			if (element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out member))
			{
				return new Value(member);
			}
			return null;
		}

		// The item of an array by index; null when there is none.
		public Value get(int index)
		{
			if (element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength())
			{
				return new Value(element[index]);
			}
			return null;
		}

		// A string as it is; a number, true, false, null, an object or an array as its JSON text.
		public string toString()
		{
			return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
		}

		public override string ToString()
		{
			return toString();
		}

		public float toFloat()
		{
			return (float)toDouble();
		}

		double toDouble()
		{
			if (element.ValueKind == JsonValueKind.Number)
			{
				return element.GetDouble();
			}
			return double.Parse(toString(), CultureInfo.InvariantCulture);
		}

		// The items of an array, or defaultV when this is not an array.
		public List<Value> getVector(List<Value> defaultV)
		{
			if (element.ValueKind != JsonValueKind.Array)
			{
				return defaultV;
			}
			List<Value> list = new List<Value>();
			foreach (JsonElement item in element.EnumerateArray())
			{
				list.Add(new Value(item));
			}
			return list;
		}

		// The members of an object in file order, or defaultV when this is not an object.
		public Dictionary<string, Value> getMap(Dictionary<string, Value> defaultV)
		{
			if (element.ValueKind != JsonValueKind.Object)
			{
				return defaultV;
			}
			Dictionary<string, Value> map = new Dictionary<string, Value>();
			foreach (JsonProperty member in element.EnumerateObject())
			{
				map[member.Name] = new Value(member.Value);
			}
			return map;
		}

		public ICollection<string> keySet()
		{
			Dictionary<string, Value> map = getMap(null);
			return map != null ? map.Keys : (ICollection<string>)new string[0];
		}
	}
}
