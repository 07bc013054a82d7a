using UnityEngine;
using Xunit;

// The engine stand-in keeps its scene in static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host's own scene with typed commands; each test gets its own saved preferences.
public abstract class AppTest : IDisposable {
	private readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
	protected AppHost Host;

	protected AppTest() {
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		Environment.SetEnvironmentVariable("UNITY_WWW_BASE", "http://127.0.0.1:9");
	}

	// A new start of the app, as after closing it.
	protected string Start() {
		Host = new AppHost();
		return Host.Start();
	}

	// Starts with a confirmed name, on the menu.
	protected string StartNamed(string name = "Jan") {
		Start();
		return Run("type " + name, "tap POTVRDIT");
	}

	// Runs the commands and gives what the last one printed.
	protected string Run(params string[] commands) {
		string output = string.Empty;
		foreach (string command in commands) {
			output = Host.Run(command);
		}
		return output;
	}

	public virtual void Dispose() {
		File.Delete(prefs);
	}
}
