/*
 * Runs the backend replacement in-process for each test on a free loopback port and points the app
 * at it through a process-wide environment variable. It also gives tests synchronous helpers to
 * read JSON from the server and post forms to it, and stops the server on disposal.
 */
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;

// The backend replacement started in-process on a loopback port, with the app's requests sent to it.
public abstract class OnlineTest : AppTest {
	protected static readonly HttpClient Client = new HttpClient();
	protected WebApplication Server;
	protected string Address;

	protected OnlineTest() {
		StartServer();
	}

	protected void StartServer() {
		// Port 0 lets the system choose a free port, so tests don't collide on a fixed one.
		Server = BandServer.Create(new[] { "--urls", "http://127.0.0.1:0" });
		Server.StartAsync().GetAwaiter().GetResult();
		// The real bound address is only known after startup.
		Address = Server.Urls.First();
		// The variable is process-wide, so it must be set before the app starts if its requests
		// are to reach this server.
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", Address);
	}

	protected void StopServer() {
		Server.StopAsync().GetAwaiter().GetResult();
	}

	protected JsonNode Get(string path) {
		return JsonNode.Parse(Client.GetStringAsync(Address + path).GetAwaiter().GetResult());
	}

	/// <summary>
	/// Fields alternate between name and value, so ("score", "900", "name", "x") posts score=900
	/// and name=x; a repeated name keeps its last value.
	/// </summary>
	protected HttpResponseMessage Post(string path, params string[] fields) {
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2) {
			form[fields[i]] = fields[i + 1];
		}
		return Client.PostAsync(Address + path, new FormUrlEncodedContent(form)).GetAwaiter().GetResult();
	}

	/// <summary>
	/// The server is stopped before the base class tears down the app.
	/// </summary>
	public override void Dispose() {
		StopServer();
		base.Dispose();
	}
}
