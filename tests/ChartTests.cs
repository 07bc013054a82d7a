/*
 * Gives a fresh Main two chart XML files and two clips, starts the scene, and checks what was
 * read: each song's id, name, tempo, whisperer time and clip, and every hit's type and time in
 * seconds.
 */
using UnityEngine;
using Xunit;

public class ChartTests {
	[Fact]
	public void ChartsAreReadIntoSongsWhenTheSceneStarts() {
		Engine.Reset();
		Main main = new GameObject("Main").AddComponent<Main>();
		string songs = Path.Combine(AppContext.BaseDirectory, "Songs");
		main.XmlSources = new[] { new TextAsset(File.ReadAllText(Path.Combine(songs, "Pomalu.xml"))), new TextAsset(File.ReadAllText(Path.Combine(songs, "Rozjezd.xml"))) };
		main.SongSources = new[] { new AudioClip("pomalu", 10f), new AudioClip("rozjezd", 10f) };
		Engine.Start();

		Song slow = main.Songs[0];
		Assert.Equal(new object[] { 1, "Pomalu", 90, 1.5f }, new object[] { slow.Id, slow.Name, slow.Bpm, slow.WhispererTime });
		Song fast = main.Songs[1];
		Assert.Equal(new object[] { 2, "Rozjezd", 120, "rozjezd" }, new object[] { fast.Id, fast.Name, fast.Bpm, fast.Source.name });
		// A quarter (256) lasts 0.5 s at 120 bpm; the chord (hi-hat x and kick) shares one time; the hidden rest is skipped.
		Assert.Equal("G5x@0 F4@0 C5@0.5 G5x@1 F4@1 C5@1.5 E5@2 A4@2.5 F4@3", Describe(fast));
		// At 90 bpm a quarter lasts 60/90 ≈ 0.667 s, so the steps fall at 0.667, 1.333, 2 and on.
		Assert.Equal("C5@0 G5x@0.667 F4@0.667 C5@1.333 A4@2 F4@2.667 C5@3.333 E5@4", Describe(slow));
	}

	private static string Describe(Song song) {
		// Invariant culture keeps the decimal point a dot whatever the machine's locale.
		return string.Join(" ", song.Hits.Select(hit => hit.Type + "@" + Math.Round(hit.Time, 3).ToString(System.Globalization.CultureInfo.InvariantCulture)));
	}
}
