// Stand-in for the JSONObject plugin class: reads JSON text by handing it on to System.Text.Json.
// Malformed text throws; a missing field or index gives null.
using System.Text.Json;

public class JSONObject
{
	readonly JsonElement m_Element;

	public JSONObject(string text)
	{
		using (JsonDocument document = JsonDocument.Parse(text))
		{
			m_Element = document.RootElement.Clone();
		}
	}

	JSONObject(JsonElement element)
	{
		m_Element = element;
	}

	public JSONObject this[string field]
	{
		get
		{
			JsonElement value;
			if (m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(field, out value))
				return new JSONObject(value);
			return null;
		}
	}

	public JSONObject this[int index]
	{
		get
		{
			if (m_Element.ValueKind == JsonValueKind.Array && index >= 0 && index < m_Element.GetArrayLength())
				return new JSONObject(m_Element[index]);
			return null;
		}
	}

	// Items of an array, fields of an object, 0 for a plain value.
	public int Count
	{
		get
		{
			if (m_Element.ValueKind == JsonValueKind.Array)
				return m_Element.GetArrayLength();
			if (m_Element.ValueKind == JsonValueKind.Object)
			{
				int count = 0;
				foreach (JsonProperty property in m_Element.EnumerateObject())
					count++;
				return count;
			}
			return 0;
		}
	}

	public bool HasField(string field)
	{
		JsonElement value;
		return m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(field, out value);
	}

	// The text of a JSON string; null for any other kind of value.
	public string str
	{
		get { return m_Element.ValueKind == JsonValueKind.String ? m_Element.GetString() : null; }
	}
}
