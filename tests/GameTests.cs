/*
 * Each test starts the host as a named player, walks the menus with tap commands, then advances
 * time with wait and plays with key and hit commands, checking the printed screen, scene objects
 * found by name or tag, and Main's state, its private fields read through reflection. The times
 * used come from Rozjezd's chart as ChartTests reads it: the player's notes lie at 0, 0.5, 1, 1.5,
 * 2, 2.5 and 3 s of the song, and "wait 2.98" after choosing it brings the song to its start.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The drum game and jam mode, through the host's scene and commands.
public class GameTests : AppTest {
	/// <summary>
	/// One key per player note of Rozjezd in chart order (F4 C5 F4 C5 E5 A4 F4): kicks on Space,
	/// snares on S, then the two toms on D and F.
	/// </summary>
	private static readonly string[] Rozjezd = { "Space", "S", "Space", "S", "D", "F", "Space" };

	/// <summary>
	/// Returns the screen printed when the song is chosen.
	/// </summary>
	private string StartRozjezd() {
		StartNamed();
		return Run("tap playground", "tap concerts", "tap ROZJEZD");
	}

	/// <summary>
	/// Only float fields can be read: the unboxing cast fails for any other type, and a wrong name
	/// gives a null field and a NullReferenceException.
	/// </summary>
	private float Private(string field) {
		return (float)typeof(Main).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Host.MainScript);
	}

	// Seconds since the song's audio started, in the frame the next command begins with.
	private float NextFrame { get { return Time.timeSinceLevelLoad + AppHost.FRAME - Private("StartTime"); } }

	private static GameObject[] Markers { get { return GameObject.FindGameObjectsWithTag("Whisperer"); } }

	[Fact]
	public void SongStartTurnsTheCameraThenPlaysAndSendsMarkersToThePieces() {
		string screen = StartRozjezd();
		Assert.Contains("== landscape, drums shown ==", screen);
		Assert.Contains("label \"SCORE\" (gameScoreText)", screen);
		Assert.Contains("label \"ROZJEZD\" (songName)", screen);
		// The multiplier bar: x1 of x5 fills a fifth of 300 units.
		Assert.Equal(60f, Host.CameraScript.Skin.customStyles[28].fixedWidth, 2);
		Assert.Equal(80f, Camera.main.fieldOfView);

		Assert.DoesNotContain("play: Rozjezd", Run("wait 1.2"));
		Assert.True(Camera.main.transform.position.z > 4f);
		// One marker for the first kick, growing from nothing, flying to the kick.
		GameObject[] markers = Markers;
		Assert.Single(markers);
		Assert.True(markers[0].transform.localScale.x < 0.2f);
		Vector3 kick = GameObject.Find("Kick").transform.position;
		float distance = Vector3.Distance(markers[0].transform.position, kick);
		Assert.InRange(distance, 0.1f, 1.26f);

		// Together with the first wait, the audio starts between 1.2 and 3.16 s after the song is
		// chosen, matching the 2.98 s the other tests wait.
		Assert.Contains("play: Rozjezd", Run("wait 1.96"));
		// Back from its turn, the camera glides from Starter toward Holder.
		Assert.InRange(Vector3.Distance(Camera.main.transform.position, GameObject.Find("Holder").transform.position), 2f, 2.5f);
		// The first kick's marker is gone on arrival; those of the next four notes are on their way.
		Assert.Equal(4, Markers.Length);
		Assert.DoesNotContain(markers[0], Markers);
		Assert.InRange(Camera.main.fieldOfView, 60f, 79f);
		// The last note lies at 3 s of the song, so six more seconds leave no marker in flight.
		Run("wait 6");
		Assert.Empty(Markers);
	}

	[Fact]
	public void HitsScoreByTimingAndMissesBreakTheStreak() {
		StartRozjezd();
		Run("wait 2.98");
		Assert.True(Host.MainScript.SongStarted);
		float at = NextFrame;
		Assert.DoesNotContain("play: Rozjezd", Run("key Space"));
		// For example, a press 0.02 s off the note at 0 earns round((100 − 2) × 1.1) = 108; the
		// first hit of a run already counts at 1.1, the second at 1.2.
		float expected = Mathf.Round((100f - Math.Abs(at) * 100f) * 1.1f);
		Assert.Equal(expected, Private("ScoreBuffer"));

		Run("wait 0.42");
		at = NextFrame;
		Assert.Contains("play: snare", Run("hit Snare"));
		expected += Mathf.Round((100f - Math.Abs(at - 0.5f) * 100f) * 1.2f);
		Assert.Equal(expected, Private("ScoreBuffer"));
		Assert.Equal(2, Host.MainScript.HitsInARow);

		// A tap with no note of that piece near breaks the streak.
		Run("hit TomTwo");
		Assert.Equal(new object[] { 0, 1f, expected }, new object[] { Host.MainScript.HitsInARow, Host.MainScript.Multiplicator, Private("ScoreBuffer") });

		// Indexes follow the chart order: 0 and 3 are hi-hats, 4 is the kick at 1 s, 5 the snare
		// at 1.5 s, 6 and 7 the toms at 2 and 2.5 s.
		List<Hit> hits = Host.MainScript.Song.Hits;
		// The kick at 1 s is still open after these 0.5 s, and is failed once 0.2 s more have
		// passed without a hit.
		Run("wait 0.5");
		Assert.False(hits[4].Failed);
		Run("wait 0.2");
		Assert.True(hits[4].Failed);
		// The hi-hats are not the player's: they are marked played by themselves.
		Assert.True(hits[0].Played && hits[3].Played);

		Run("wait 0.8");
		// One command striking both toms plays the notes at 2 and 2.5 s together, so a new run of
		// 2 begins at multiplier 1.2.
		Run("hit TomTwo TomThree");
		Assert.True(hits[6].Played && hits[7].Played);
		Assert.Equal(new object[] { 2, 1.2f }, new object[] { Host.MainScript.HitsInARow, Host.MainScript.Multiplicator });

		// Four of the seven player notes were hit (first kick, first snare, both toms), 4/7 ≈ 57%,
		// and no run went past 2.
		string screen = Run("wait 3");
		Assert.Contains("label \"PŘESNOST\" (songTitle)\nlabel \"57%\" (songTime)", screen);
		Assert.Contains("label \"NEPŘERUŠENO\" (songTitle)\nlabel \"2\" (songTime)", screen);
		Assert.Matches("play: voice1[23]\n", screen);
	}

	[Fact]
	public void WholeSongEndsOnTheResultScreen() {
		StartRozjezd();
		Run("wait 2.98");
		// A key plus 0.46 s of waiting keeps pace with the half-second steps of the song, so all
		// seven notes are hit in turn.
		foreach (string key in Rozjezd) {
			Run("key " + key, "wait 0.46");
		}
		string screen = Run("wait 2");
		Song song = Host.MainScript.Song;
		Assert.Equal(Private("ScoreBuffer"), song.Score);
		Assert.Contains("label \"SCORE\" (songTitle)\nlabel \"" + song.Score + "\" (songTime)", screen);
		Assert.Contains("label \"PŘESNOST\" (songTitle)\nlabel \"100%\" (songTime)", screen);
		Assert.Contains("label \"NEPŘERUŠENO\" (songTitle)\nlabel \"7\" (songTime)", screen);
		Assert.Matches("play: voice[12]\n", screen);
		Assert.Contains("== landscape, drums shown ==", screen);

		screen = Run("tap menuRight");
		Assert.Contains("== portrait ==", screen);
		Assert.Contains("button \"ROZJEZD\" (songTitle)", screen);
	}

	[Fact]
	public void PauseFreezesTheGameUntilResumedRestartedOrQuit() {
		StartRozjezd();
		Run("wait 3.5");
		string screen = Run("key Escape");
		Assert.Contains("button \"POKRAČOVAT\" (songTitle)\nbutton \"RESTARTOVAT\" (songTitle)\nbutton \"UKONČIT\" (songTitle)", screen);
		Assert.False(Host.MainScript.audio.isPlaying);
		float time = Time.timeSinceLevelLoad;
		Vector3 marker = Markers[0].transform.position;
		int failed = Host.MainScript.Song.Hits.Count(hit => hit.Failed);
		// While paused, two seconds of waiting move neither the level clock nor the markers and
		// fail no further notes.
		Run("wait 2");
		Assert.Equal(time, Time.timeSinceLevelLoad);
		Assert.Equal(marker, Markers[0].transform.position);
		Assert.Equal(failed, Host.MainScript.Song.Hits.Count(hit => hit.Failed));

		screen = Run("tap POKRAČOVAT");
		Assert.Contains("play: Rozjezd", screen);
		Assert.Contains("label \"SCORE\" (gameScoreText)", screen);
		// After resuming, unplayed notes fail again as the song runs on.
		Run("wait 1");
		Assert.True(Host.MainScript.Song.Hits.Count(hit => hit.Failed) > failed);

		Run("tap gamePause", "tap RESTARTOVAT");
		// Restarting clears the score and the started flag, puts the time scale back to 1 and
		// unfails every note, so the song starts over after the usual wait.
		Assert.Equal(new object[] { 0f, false, 1f }, new object[] { Host.MainScript.Score, Host.MainScript.SongStarted, Time.timeScale });
		Assert.DoesNotContain(Host.MainScript.Song.Hits, hit => hit.Failed);
		Assert.Contains("play: Rozjezd", Run("wait 3"));

		screen = Run("tap gamePause", "tap UKONČIT");
		Assert.Contains("== portrait ==", screen);
		Assert.Contains("button \"ROZJEZD\" (songTitle)", screen);
		Assert.Null(Host.MainScript.Song);
	}

	[Fact]
	public void JamPlaysThePiecesAndAChosenSongWithoutScore() {
		StartNamed();
		string screen = Run("tap playground", "tap playground");
		Assert.Contains("== landscape, drums shown ==", screen);
		// Jam skips the camera flight: the camera sits on Holder at once, and struck pieces score
		// nothing.
		Assert.Equal(GameObject.Find("Holder").transform.position, Camera.main.transform.position);
		Assert.Contains("play: snare", Run("key S"));
		Assert.Contains("play: kick\n", Run("hit Kick"));
		Assert.Contains("play: tomtwo\nplay: tomthree\n", Run("hit TomTwo TomThree"));
		Assert.Equal(0f, Host.MainScript.Score);

		Assert.Contains("button \"POMALU\" (songTitle)\nlabel \"0:06\" (songTime)", Run("tap songNameIcon"));
		screen = Run("tap POMALU");
		Assert.Contains("play: Pomalu", screen);
		Assert.Contains("label \"POMALU\" (gameScoreText)", screen);

		screen = Run("tap gamePause");
		// Jam's pause menu has no restart.
		Assert.Contains("button \"POKRAČOVAT\" (songTitle)\nbutton \"UKONČIT\" (songTitle)", screen);
		Assert.Contains("label \"POMALU\" (gameScoreText)", Run("tap POKRAČOVAT"));
		screen = Run("tap gamePause", "tap UKONČIT");
		Assert.Contains("== portrait ==", screen);
		Assert.Contains("label \"RECYCLING JAM\" (playgroundTitle)", screen);
	}

	[Fact]
	public void MultiplierStopsAtFiveAndFallsBackOnAMiss() {
		StartRozjezd();
		Song song = Host.MainScript.Song;
		// Forty-five extra snare notes at 0.2 s, close enough to song start to be hit by the calls
		// below without waiting.
		for (int i = 0; i < 45; i++) {
			song.Hits.Add(new Hit(Main.SNARE, 0.2f));
		}
		Run("wait 2.98");
		for (int i = 0; i < 45; i++) {
			Host.MainScript.Hit(Main.SNARE);
		}
		// At 0.1 a hit, as the 1.1 and 1.2 above show, 45 hits would pass 5; the multiplier holds
		// at 5 instead.
		Assert.Equal(new object[] { 45, 5f }, new object[] { Host.MainScript.HitsInARow, Host.MainScript.Multiplicator });
		// A tom with no tom note near resets both the run and the multiplier.
		Host.MainScript.Hit(Main.TOM_THREE);
		Assert.Equal(new object[] { 0, 1f }, new object[] { Host.MainScript.HitsInARow, Host.MainScript.Multiplicator });
	}
}
