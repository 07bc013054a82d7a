/*
 * Exercises the app's offline flows by driving the host with text commands and searching the
 * returned screen dump, where each element shows its kind, its text and, in parentheses, its
 * style. Start launches the app again and returns the first screen; Run plays commands in order
 * and returns the screen after the last one. Saved values such as the entered name and the volumes
 * carry over between starts within one test, and several tests rely on that.
 */
using UnityEngine;
using Xunit;

// The offline jobs of the start, through the host's scene and commands.
public class HostTests : AppTest {
	[Fact]
	public void FirstStartAsksForANameAndTheNextStartOpensTheMenu() {
		// The first launch has no saved name, so the name prompt shows, and registration is logged
		// before any name is entered.
		string screen = Start();
		Assert.Contains("log: Registered!!! gcm-", screen);
		Assert.Contains("label \"VYPLŇTE JMÉNO\"", screen);
		// An empty name is refused.
		Assert.Contains("VYPLŇTE JMÉNO", Run("tap POTVRDIT"));
		// Typing a name and confirming replaces the prompt with the main menu and its three
		// section titles.
		screen = Run("type Jan", "tap POTVRDIT");
		Assert.Contains("label \"NOVINKY\" (menuTitle)", screen);
		Assert.Contains("label \"KONCERTY\" (menuTitle)", screen);
		Assert.Contains("label \"PLAYGROUND\" (menuTitle)", screen);
		Assert.Contains("label \"RALVARIO\"", screen);

		// A second launch skips the prompt because the name was stored.
		screen = Start();
		Assert.Contains("label \"RALVARIO\"", screen);
		Assert.DoesNotContain("VYPLŇTE JMÉNO", screen);
		// The profile sits behind the playground's right menu button, and its text field is
		// prefilled with the saved name.
		Assert.Contains("text field \"Jan\"", Run("tap playground", "tap menuRight", "tap PROFIL"));
	}

	[Fact]
	public void AboutOpensItsLinksAndPlaygroundShowsItsTiles() {
		StartNamed();
		string screen = Run("tap menuRight");
		Assert.Contains("label \"O APLIKACI\"", screen);
		Assert.Contains("open: http://www.photographer-one.example", Run("tap www.photographer-one.example"));
		Assert.Contains("open: http://www.band.example", Run("tap ralvarioLogo"));

		// Escape first leaves the about screen, so the playground is opened from the menu.
		screen = Run("key Escape", "tap playground");
		Assert.Contains("label \"RECYCLING JAM\" (playgroundTitle)", screen);
		Assert.Contains("label \"KONCERT\" (playgroundTitle)", screen);
		Assert.Contains("(menuRight)", screen);
	}

	[Fact]
	public void VolumesChangeAndAreKeptForTheNextStart() {
		StartNamed();
		// The trailing number picks which matching element is acted on, so the second value goes
		// to the second slider while the first keeps 35.
		string screen = Run("tap playground", "tap menuRight", "slide 35", "slide 70 2");
		Assert.Contains("label \"NASTAVENÍ\"", screen);
		Assert.Contains("label \"35%\" (optionValue)", screen);
		Assert.Contains("label \"70%\" (optionValue)", screen);

		Start();
		screen = Run("tap playground", "tap menuRight");
		Assert.Contains("slider 35 (0..100)", screen);
		Assert.Contains("slider 70 (0..100)", screen);
		// The stored volume stays on the 0..100 slider scale.
		Assert.Equal(70f, Host.CameraScript.InstrumentVolume);
	}

	[Fact]
	public void SongListShowsEachChartWithItsLength() {
		StartNamed();
		string screen = Run("tap playground", "tap concerts");
		// Carriage returns are removed so the multi-line expectation matches whatever newline
		// style the dump uses; lengths are shown as minutes:seconds.
		Assert.Contains("button \"POMALU\" (songTitle)\nlabel \"0:06\" (songTime)\nbutton \"\uE607\" (songScore)", screen.Replace("\r", ""));
		Assert.Contains("button \"ROZJEZD\" (songTitle)\nlabel \"0:05\" (songTime)\nbutton \"\uE607\" (songScore)", screen.Replace("\r", ""));
	}

	[Fact]
	public void BackKeyWalksBackAndQuitsOnTheMenu() {
		StartNamed();
		// Each Escape steps back one screen.
		Assert.Contains("label \"KONCERT\"", Run("tap playground", "tap concerts"));
		Assert.Contains("label \"PLAYGROUND\"", Run("key Escape"));
		Assert.Contains("label \"RALVARIO\"", Run("key Escape"));
		// The quit flag stays unset until Escape is pressed on the main menu itself.
		Assert.False(Host.Quit);
		Assert.Contains("(quit)", Run("key Escape"));
		Assert.True(Host.Quit);
	}
}
