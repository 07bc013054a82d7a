// Replacement for the JSONObject plug-in (a third-party Unity JSON library): only the members that src/ calls.
// Parsing is handed on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject {
	private readonly JToken token;

	// Text that is not JSON gives an object with nothing in it, as the plug-in does.
	public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false) {
		try {
			token = JToken.Parse(str);
		} catch (JsonException) {
			token = null;
		}
	}

	private JSONObject(JToken token) {
		this.token = token;
	}

	private static JSONObject Wrap(JToken token) {
		return token == null ? null : new JSONObject(token);
	}

	// Past the end of a list, or on anything else, gives null.
	public JSONObject this[int index] {
		get {
			JArray array = token as JArray;
			return array != null && index >= 0 && index < array.Count ? Wrap(array[index]) : null;
		}
	}

	// A missing key gives null.
	public JSONObject this[string key] {
		get {
			JObject obj = token as JObject;
			return obj == null ? null : Wrap(obj[key]);
		}
	}

	public int Count {
		get {
			JContainer container = token as JContainer;
			return container == null ? 0 : container.Count;
		}
	}

	public bool IsString {
		get { return token != null && token.Type == JTokenType.String; }
	}

	public bool IsNumber {
		get { return token != null && (token.Type == JTokenType.Integer || token.Type == JTokenType.Float); }
	}

	public string str {
		get { return IsString ? (string)token : null; }
		set { ((JValue)token).Value = value; }
	}

	public float n {
		get { return IsNumber ? (float)token : 0f; }
	}
}
