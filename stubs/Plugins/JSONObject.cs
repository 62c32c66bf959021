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

	// Items of an array, 0 for anything else.
	public int Count
	{
		get { return m_Element.ValueKind == JsonValueKind.Array ? m_Element.GetArrayLength() : 0; }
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
