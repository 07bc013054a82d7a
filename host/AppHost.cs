// The start: builds the scene as the Unity scene would hold it, starts it, and runs typed commands,
// each followed by the frames it needs; after each it gives the screen that the last OnGUI pass drew.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public class AppHost {
	// Seconds a frame: runs are repeatable.
	public const float FRAME = 0.02f;

	/// <summary>
	/// Each position is "x,y,z" for Vector. Each key must spell a KeyCode member exactly, because
	/// Enum.Parse below is case-sensitive.
	/// </summary>
	private static readonly string[][] Pieces = {
		// name, type, key, position
		new[] { "Kick", Main.KICK, "Space", "0,0.5,0" },
		new[] { "Snare", Main.SNARE, "S", "-0.8,0.9,-0.3" },
		new[] { "TomTwo", Main.TOM_TWO, "D", "-0.3,1.4,0.2" },
		new[] { "TomThree", Main.TOM_THREE, "F", "0.8,0.9,-0.3" },
		new[] { "Ride", Main.RIDE, "E", "1.1,1.7,0.3" },
		new[] { "Crash", Main.CRASH, "Q", "-1.2,1.8,0.3" },
		new[] { "HiHatClose", Main.HI_HAT_CLOSE, "A", "-1.6,1.1,-0.2" },
		new[] { "HiHatOpen", Main.HI_HAT_OPEN, "W", "-1.7,1.5,0.4" },
	};

	public Main MainScript { get; private set; }
	public MainCamera CameraScript { get; private set; }
	/// <summary>
	/// Application.Quit sets this and Engine.Reset clears it; Program stops reading input once it
	/// is true.
	/// </summary>
	public bool Quit { get { return Application.QuitRequested; } }

	// Builds the scene and starts it; the songs are the charts in the Songs folder beside the program.
	public AppHost() {
		// Float parsing in Vector and in the slide, wait and drag commands then takes '.' as the
		// decimal point, so a position such as "0.5" parses the same whatever the machine's
		// culture.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// This must run before any GameObject is made. It gives Engine fresh object, coroutine and
		// destroy lists, clears input, GUI and quit state, turns the screen to portrait and
		// reloads PlayerPrefs.
		Engine.Reset();

		GameObject gameObjects = new GameObject("GameObjects");
		GameObject drums = Child(new GameObject("Drums"), gameObjects);
		Child(new GameObject("KickKicker"), drums).AddComponent<Animation>();
		GameObject normal = Child(new GameObject("RalvarioNormal"), gameObjects);
		GameObject eko = Child(new GameObject("RalvarioEko"), gameObjects);
		GameObject holder = Place(new GameObject("Holder"), new Vector3(0f, 2f, -3.5f));
		GameObject starter = Place(new GameObject("Starter"), new Vector3(0f, 2.5f, -6f));
		GameObject looker = Place(new GameObject("Looker"), new Vector3(0f, 1f, 0f));
		GameObject main = new GameObject("Main");
		GameObject cameraObject = Place(new GameObject("MainCamera"), starter.transform.position);
		// Camera.main finds the camera by this tag, and the hit command projects pieces through
		// it.
		cameraObject.tag = "MainCamera";

		// Prefab drops the object from Engine's object list, so it gets no Start, Update or OnGUI
		// and Physics.Raycast never meets it.
		GameObject hitEffect = Engine.Prefab(new GameObject("HitEffect"));
		hitEffect.AddComponent<HitEffect>();
		hitEffect.AddComponent<ParticleSystem>();

		Dictionary<string, GameObject> pieces = new Dictionary<string, GameObject>();
		foreach (string[] piece in Pieces) {
			// Place sets the world position and Child only sets the parent field, so the piece
			// stays where Pieces puts it rather than being offset by Drums.
			GameObject obj = Child(Place(new GameObject(piece[0]), Vector(piece[3])), drums);
			obj.tag = "Instrument";
			obj.AddComponent<AudioSource>();
			obj.AddComponent<Renderer>();
			// Physics.Raycast tests against this radius times the piece's localScale.x.
			obj.AddComponent<SphereCollider>().radius = 0.35f;
			// Each piece gets its own Whisperer prefab, named after the piece and kept out of the
			// scene like HitEffect.
			GameObject whisperer = Engine.Prefab(new GameObject(piece[0] + "Whisperer"));
			whisperer.tag = "Whisperer";
			whisperer.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			whisperer.AddComponent<Whisperer>().InstrumentName = piece[0];
			Instrument instrument = obj.AddComponent<Instrument>();
			instrument.Main = main;
			instrument.Sound = new AudioClip(piece[0].ToLowerInvariant(), 0.5f);
			instrument.Type = piece[1];
			instrument.KeyCode = (KeyCode)Enum.Parse(typeof(KeyCode), piece[2]);
			instrument.Whisperer = whisperer;
			instrument.HitEffect = hitEffect;
			instrument.EffectPosition = 0.3f;
			instrument.MainCamera = cameraObject;
			// Keyed by type so that Main's fields below can be filled by type; the Main.SNARE
			// entry feeds both the snare and the snare auto object.
			pieces[piece[1]] = obj;
		}

		main.AddComponent<AudioSource>();
		MainScript = main.AddComponent<Main>();
		MainScript.Main = main;
		MainScript.MainCamera = cameraObject;
		MainScript.KickObject = pieces[Main.KICK];
		MainScript.SnareObject = pieces[Main.SNARE];
		MainScript.SnareAutoObject = pieces[Main.SNARE];
		MainScript.TomTwoObject = pieces[Main.TOM_TWO];
		MainScript.TomThreeObject = pieces[Main.TOM_THREE];
		MainScript.RideObject = pieces[Main.RIDE];
		MainScript.CrashObject = pieces[Main.CRASH];
		MainScript.HiHatCloseObject = pieces[Main.HI_HAT_CLOSE];
		MainScript.HiHatOpenObject = pieces[Main.HI_HAT_OPEN];
		// GetFiles throws when the Songs folder is missing, and an empty folder gives no songs.
		// The ordinal sort keeps the song order the same on every file system, since GetFiles
		// gives no set order.
		string[] charts = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Songs"), "*.xml");
		Array.Sort(charts, StringComparer.Ordinal);
		MainScript.XmlSources = new TextAsset[charts.Length];
		MainScript.SongSources = new AudioClip[charts.Length];
		for (int i = 0; i < charts.Length; i++) {
			MainScript.XmlSources[i] = new TextAsset(File.ReadAllText(charts[i]));
			// Each clip is named after its chart file and starts with length 0; the loop after
			// Engine.Start sets its real length.
			MainScript.SongSources[i] = new AudioClip(Path.GetFileNameWithoutExtension(charts[i]), 0f);
		}
		MainScript.VoiceSources = new AudioClip[14];
		for (int i = 0; i < 14; i++) {
			MainScript.VoiceSources[i] = new AudioClip("voice" + i, 2f);
		}

		cameraObject.AddComponent<Camera>().fieldOfView = 60f;
		CameraScript = cameraObject.AddComponent<MainCamera>();
		CameraScript.Main = main;
		CameraScript.Skin = new GUISkin();
		// Each custom style is blank, so its name is empty and GUI.Record writes the controls
		// drawn with it without a style name.
		CameraScript.Skin.customStyles = new GUIStyle[36];
		for (int i = 0; i < 36; i++) {
			CameraScript.Skin.customStyles[i] = new GUIStyle();
		}
		CameraScript.Holder = holder;
		CameraScript.Starter = starter;
		CameraScript.Looker = looker;
		CameraScript.Drums = drums;
		CameraScript.RalvarioNormal = normal;
		CameraScript.RalvarioEko = eko;
		CameraScript.hoverTexture = new Texture2D();
		CameraScript.newsTexture = new Texture2D();
		CameraScript.concertsTexture = new Texture2D();
		CameraScript.playgroundTexture = new Texture2D();
		CameraScript.bgJamTexture = new Texture2D();
		CameraScript.bgPlaygroundTexture = new Texture2D();
		CameraScript.newsListTexture = new Texture2D();
		CameraScript.concertsListTexture = new Texture2D();
		CameraScript.aboutTexture = new Texture2D();

		// This calls OnCreated on each component already in the scene; the loop below reads
		// MainScript.Songs only after this call.
		Engine.Start();
		// Each song's blank clip lasts two seconds past the chart's last note.
		foreach (Song song in MainScript.Songs) {
			// For example, a last hit at 95.5 s gives 97.5 s, and a chart with no hits gives 2 s.
			// The last entry of Hits is taken as the latest note.
			song.Source.length = song.Hits.Count == 0 ? 2f : song.Hits[song.Hits.Count - 1].Time + 2f;
		}
	}

	private static GameObject Child(GameObject obj, GameObject parent) {
		obj.transform.parent = parent.transform;
		return obj;
	}

	private static GameObject Place(GameObject obj, Vector3 position) {
		obj.transform.position = position;
		return obj;
	}

	/// <summary>
	/// Expects "x,y,z": fewer than three parts throws IndexOutOfRangeException, and a bad number
	/// throws FormatException.
	/// </summary>
	private static Vector3 Vector(string text) {
		string[] parts = text.Split(',');
		return new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), float.Parse(parts[2]));
	}

	// The first frames, then the screen.
	public string Start() {
		Settle();
		return Report(new List<string>());
	}

	// One command: tap, type, slide, toolbar, key, hit, drag, wait, network.
	public string Run(string line) {
		List<string> notes = new List<string>();
		// An empty or blank line returns an empty string and runs no frame.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return string.Empty;
		}
		// Takes the text after the command word with its inner spaces kept, so "tap Play Again"
		// gives "Play Again".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		int number;
		switch (words[0]) {
			case "tap":
				// A trailing number counts only when at least two words follow the command. "tap
				// Next 2" presses the second button matching Next in the next pass, while "tap 3"
				// presses a button labelled 3.
				if (words.Length > 2 && int.TryParse(words[words.Length - 1], out number)) {
					rest = rest.Substring(0, rest.LastIndexOf(' ')).Trim();
				} else {
					number = 1;
				}
				GUI.Press(rest, number);
				Settle();
				break;
			case "type":
				GUI.Type(rest);
				Settle();
				break;
			case "slide":
				// The second word is the value, which GUI.Slider clamps. The optional third word
				// is the 1-based position of the slider among those drawn in one pass.
				GUI.Slide(float.Parse(words[1]), words.Length > 2 ? int.Parse(words[2]) : 1);
				Settle();
				break;
			case "toolbar":
				GUI.ChooseToolbar(int.Parse(words[1]));
				Settle();
				break;
			case "key":
				// The key name is parsed without regard to case. The key is down only in Settle's
				// first frame, because every frame ends by clearing Input.
				Input.KeysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Settle();
				break;
			case "hit":
				List<Touch> touches = new List<Touch>();
				for (int i = 1; i < words.Length; i++) {
					GameObject piece = GameObject.Find(words[i]);
					// A name that Find does not return gives Vector3.zero, whose zero depth leads
					// to the off-screen note. A depth at or below zero means the piece is behind
					// the camera.
					Vector3 point = piece == null ? Vector3.zero : Camera.main.WorldToScreenPoint(piece.transform.position);
					if (point.z <= 0f) {
						notes.Add("(" + words[i] + " is not on the screen)");
						continue;
					}
					touches.Add(new Touch { position = point, phase = TouchPhase.Began });
				}
				// Every found piece begins in the same frame; when none is found, the frames still
				// run.
				Touch(touches);
				break;
			case "drag":
				Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
				// Began, Moved and Ended each need their own frame, and each must be set again
				// because every frame clears Input.touches. The Moved touch carries the command's
				// number as a vertical delta in pixels.
				Input.touches = new[] { new Touch { position = centre, phase = TouchPhase.Began } };
				Engine.Frame(FRAME);
				Input.touches = new[] { new Touch { position = centre, deltaPosition = new Vector2(0f, float.Parse(words[1])), phase = TouchPhase.Moved } };
				Engine.Frame(FRAME);
				Input.touches = new[] { new Touch { position = centre, phase = TouchPhase.Ended } };
				Settle();
				break;
			case "wait":
				// Seconds become whole frames: "wait 1.5" gives 75 frames, and anything under 0.01
				// s gives none, before Settle adds its own frames.
				int frames = (int)Math.Round(float.Parse(words[1]) / FRAME);
				for (int i = 0; i < frames; i++) {
					Engine.Frame(FRAME);
				}
				Settle();
				break;
			case "network":
				// Any word but off turns the network back on; only WWW requests made after this
				// see the change.
				Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				Settle();
				break;
			default:
				// No frame runs here, so the report repeats the last drawn screen after this note.
				notes.Add("(unknown command: " + words[0] + ")");
				break;
		}
		return Report(notes);
	}

	// The touches begin in one frame and end in the next.
	private void Touch(List<Touch> touches) {
		Input.touches = touches.ToArray();
		Engine.Frame(FRAME);
		for (int i = 0; i < touches.Count; i++) {
			// Touch is a struct, so the phase is changed on a copy and written back into the list.
			Touch touch = touches[i];
			touch.phase = TouchPhase.Ended;
			touches[i] = touch;
		}
		// The touches are set again because the frame above cleared Input.touches; Settle's first
		// frame then sees the Ended phase.
		Input.touches = touches.ToArray();
		Settle();
	}

	// Runs the frame of the input and one more, so the screen shows what it did, and goes on while a request is out.
	private void Settle() {
		Engine.Frame(FRAME);
		Engine.Frame(FRAME);
		for (int i = 0; i < 50 && Engine.Loading; i++) {
			Engine.Frame(FRAME);
		}
	}

	/// <summary>
	/// Lines come in a set order: engine output, unmet GUI requests in brackets, host notes, a
	/// header, the controls of the last pass, then a quit mark.
	/// </summary>
	private string Report(List<string> notes) {
		StringBuilder text = new StringBuilder();
		foreach (string line in Engine.Output) {
			text.AppendLine(line);
		}
		// Output and Unmet are cleared so that each report holds only what is new. Drawn is left
		// as it is, so a report after no frames repeats the screen.
		Engine.Output.Clear();
		foreach (string line in GUI.Unmet) {
			text.AppendLine("(" + line + ")");
		}
		GUI.Unmet.Clear();
		foreach (string line in notes) {
			text.AppendLine(line);
		}
		// The header says landscape whenever Screen.width exceeds Screen.height, and adds "drums
		// shown" when Find returns the GameObjects root.
		text.AppendLine("== " + (Screen.width > Screen.height ? "landscape" : "portrait") + (GameObject.Find("GameObjects") != null ? ", drums shown" : string.Empty) + " ==");
		foreach (string line in GUI.Drawn) {
			text.AppendLine(line);
		}
		if (Quit) {
			text.AppendLine("(quit)");
		}
		return text.ToString();
	}
}
