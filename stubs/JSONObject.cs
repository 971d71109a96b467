// Replacement for the JSONObject Unity script, written from its callers in src/; LitJson parses.
using LitJson;

public class JSONObject
{
	readonly JsonData data;

	public JSONObject(string json) : this(JsonMapper.ToObject(json)) { }

	JSONObject(JsonData data) { this.data = data; }

	/// <summary>The field of an object, or null when it has none.</summary>
	public JSONObject GetField(string name)
	{
		return data != null && data.IsObject && data.ContainsKey(name) ? new JSONObject(data[name]) : null;
	}

	public JSONObject this[string name] { get { return GetField(name); } }

	public JSONObject this[int index] { get { return new JSONObject(data[index]); } }

	/// <summary>A string's value; null for anything else.</summary>
	public string str { get { return data != null && data.IsString ? (string)data : null; } }

	/// <summary>A number's value as float; 0 for anything else.</summary>
	public float n
	{
		get
		{
			if (data == null) return 0;
			if (data.IsDouble) return (float)(double)data;
			if (data.IsInt) return (int)data;
			return data.IsLong ? (long)data : 0;
		}
	}

	public float f { get { return n; } }

	/// <summary>How many items an array or fields an object holds.</summary>
	public int Count { get { return data != null && (data.IsArray || data.IsObject) ? data.Count : 0; } }
}
