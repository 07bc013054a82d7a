// Stand-in for the Unity engine: the device (screen, application, system info, saved preferences, log)
// and the web requests (WWW, WWWForm), which are real HTTP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	// A 640 x 1136 phone; turning it to landscape swaps the sides.
	public static class Screen {
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;

		private static bool Landscape { get { return orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight; } }
		public static int width { get { return Landscape ? 1136 : 640; } }
		public static int height { get { return Landscape ? 640 : 1136; } }
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool QuitRequested { get; private set; }

		public static void OpenURL(string url) {
			Engine.Output.Add("open: " + url);
		}

		public static void Quit() {
			QuitRequested = true;
		}

		internal static void Reset() {
			QuitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class SystemInfo {
		// Made from the machine's name, so it stays the same from one start to the next.
		public static string deviceUniqueIdentifier {
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.Output.Add("log: " + message);
		}

		public static void LogException(Exception exception) {
			Engine.Output.Add("log: " + exception.GetType().Name + ": " + exception.Message);
		}
	}

	// Kept in the JSON file that UNITY_PLAYERPREFS names (default: playerprefs.json in the working folder).
	public static class PlayerPrefs {
		private static Dictionary<string, JsonElement> values;

		private static string FilePath {
			get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json"; }
		}

		internal static void Reload() {
			values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
		}

		private static JsonElement? Get(string key, JsonValueKind kind) {
			Load();
			JsonElement value;
			return values.TryGetValue(key, out value) && value.ValueKind == kind ? value : (JsonElement?)null;
		}

		private static void Load() {
			if (values == null) {
				Reload();
			}
		}

		private static void Set(string key, object value) {
			Load();
			values[key] = JsonSerializer.SerializeToElement(value);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}

		public static string GetString(string key) {
			JsonElement? value = Get("string:" + key, JsonValueKind.String);
			return value == null ? string.Empty : value.Value.GetString();
		}

		public static int GetInt(string key) {
			JsonElement? value = Get("int:" + key, JsonValueKind.Number);
			return value == null ? 0 : value.Value.GetInt32();
		}

		public static float GetFloat(string key) {
			JsonElement? value = Get("float:" + key, JsonValueKind.Number);
			return value == null ? 0f : value.Value.GetSingle();
		}

		public static void SetString(string key, string value) {
			Set("string:" + key, value);
		}

		public static void SetInt(string key, int value) {
			Set("int:" + key, value);
		}

		public static void SetFloat(string key, float value) {
			Set("float:" + key, value);
		}
	}

	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) {
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddField(string fieldName, int i) {
			AddField(fieldName, i.ToString());
		}
	}

	// A real HTTP request: GET, or POST of the form url-encoded. When UNITY_WWW_BASE is set (for example
	// http://127.0.0.1:5080), every request goes to that address, the URL's own path and query kept.
	public class WWW {
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		private readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
		private bool completed;

		public string error { get; private set; }
		public string text { get; private set; }

		public WWW(string url) : this(url, null) {
		}

		public WWW(string url, WWWForm form) {
			string address = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
			if (!string.IsNullOrEmpty(address)) {
				int path = url.IndexOf('/', url.IndexOf("://", StringComparison.Ordinal) + 3);
				url = address.TrimEnd('/') + (path < 0 ? "/" : url.Substring(path));
			}
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				request = System.Threading.Tasks.Task.FromException<HttpResponseMessage>(new HttpRequestException("no network"));
			} else if (form == null) {
				request = client.GetAsync(url);
			} else {
				request = client.PostAsync(url, new FormUrlEncodedContent(form.fields));
			}
		}

		// Waits for the answer: the frame loop calls it before a coroutine that yielded this request goes on.
		internal void Complete() {
			if (completed) {
				return;
			}
			completed = true;
			try {
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
				text = string.Empty;
			}
		}
	}
}
