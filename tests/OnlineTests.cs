/*
 * Exercises the app's online flows against the backend replacement. Tests act through host
 * commands, then read stored users back with Get to check what the app sent, or Post data directly
 * to stand in for another player. Stopping and restarting the server drops everything it stored,
 * which tests use to simulate a server that forgot the device or is unreachable.
 */
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The online jobs, through the host's scene and commands against the backend replacement.
public class OnlineTests : OnlineTest {
	[Fact]
	public void ConfirmedNameRegistersTheDeviceAndTheNextStartUpdatesTheUser() {
		StartNamed();
		// The device id assigned by the server is read from the camera script and used to fetch
		// the stored user.
		string id = Host.CameraScript.Id;
		JsonNode user = Get("/users/" + id);
		Assert.Equal("Jan", (string)user["name"]);
		Assert.Equal("android", (string)user["platforms"][0]["platform"]);
		Assert.Equal(GCM.GetRegistrationId(), (string)user["platforms"][0]["registrationId"]);
		// A fresh registration stores the user at version 0.
		Assert.Equal(0, (int)user["__v"]);

		Start();
		user = Get("/users/" + id);
		// The next launch updates the stored user twice, leaving version 2, and sets a default
		// location and range.
		Assert.Equal(2, (int)user["__v"]);
		Assert.Equal("49.790264", (string)user["locationLtd"]);
		Assert.Equal("40", (string)user["range"]);

		// A server that no longer knows the id gets the user registered again.
		StopServer();
		StartServer();
		// The restarted server is empty, so the app registers again, gets a new id and resends the
		// saved name.
		Start();
		Assert.NotEqual(id, Host.CameraScript.Id);
		Assert.Equal("Jan", (string)Get("/users/" + Host.CameraScript.Id)["name"]);
	}

	[Fact]
	public void MenuShowsTheFirstThreeNewsAndConcertsWithTheirDates() {
		// The menu lists only the first three news and concerts, each item preceded by its date,
		// so later entries are absent.
		string screen = StartNamed();
		Assert.Contains("label \"1.12.2026\" (menuDate)\nlabel \"ZIMNÍ TURNÉ\" (placeName)\nlabel \"\uE612\" (dateIcon)\nlabel \"20.11.2026\" (menuDate)\nlabel \"NOVÉ ALBUM\" (placeName)", screen);
		Assert.Contains("label \"8.1.2027\" (menuDate)\nlabel \"PLZEŇ, PAPÍRNA\" (placeName)", screen);
		Assert.Contains("BRNO, FLÉDA", screen);
		Assert.DoesNotContain("INTERNÍ ZPRÁVA", screen);
		Assert.DoesNotContain("OSTRAVA", screen);
	}

	[Fact]
	public void NewsListOpensDetailsAndOnlyWebAddresses() {
		StartNamed();
		string screen = Run("tap news");
		// A long perex is cut and ends in three dots, while a short one keeps its line break.
		Assert.Contains("button \"Na zimním turné zahrajeme v pěti městech. Vstupenky jsou v prodeji od dnešního dne na všech obvyklýc...\" (placeName)", screen);
		Assert.Contains("button \"Kapela dokončila nahrávání nového alba.\nVyjde na jaře.\" (placeName)", screen);
		// An item with no perex is not listed.
		Assert.DoesNotContain("INTERNÍ ZPRÁVA", screen);

		screen = Run("tap 20.11.2026");
		Assert.Contains("label \"NOVINKA\"", screen);
		Assert.Contains("label \"Album \"Zima\" má dvanáct písní a nahrávalo se celé léto.\" (placeName)", screen);
		Assert.Contains("open: http://www.band.example/novinky/album", Run("tap buttonBackground"));
		// An item without a web address opens nothing when its button is tapped.
		Assert.DoesNotContain("open:", Run("key Escape", "tap NOVÝ BUBENÍK", "tap buttonBackground"));
	}

	[Fact]
	public void MyPlacesListsOnlyConcertsWithinTheRangeOfTheChosenCity() {
		StartNamed();
		Assert.Contains("button \"OSTRAVA, KLUB \"BARRÁK\"\" (menuTitle)", Run("tap concerts"));
		// The second toolbar tab holds the user's places, where the city button opens a city list,
		// the slider sets the range, and choosing a city saves both.
		Run("toolbar 1", "tap MĚSTO - BENEŠOV", "slide 60", "tap HLAVNÍ MĚSTO PRAHA");
		// Switching tabs away and back reloads the list with the new city and range.
		string screen = Run("toolbar 0", "toolbar 1");
		Assert.Contains("button \"PRAHA, LUCERNA\" (menuTitle)", screen);
		Assert.DoesNotContain("BRNO", screen);
		JsonNode user = Get("/users/" + Host.CameraScript.Id);
		Assert.Equal("50.05967", (string)user["locationLtd"]);
		Assert.Equal("60", (string)user["range"]);

		// With a range of 1, only a concert in the chosen city itself remains.
		Run("tap MĚSTO - HLAVNÍ MĚSTO PRAHA", "slide 1", "tap CHEB");
		Assert.Contains("label \"CHEB, TADY CHCÍPNUL PES\" (playgroundTitle)", Run("toolbar 0", "toolbar 1"));
	}

	[Fact]
	public void ConcertDetailOpensAndSharesItsAddress() {
		StartNamed();
		string screen = Run("tap concerts", "tap 22.1.2027");
		Assert.Contains("label \"BRNO, FLÉDA\" (menuTitle)", screen);
		Assert.Contains("open: http://www.band.example/koncerty/brno", Run("tap buttonBackground"));
		// The second and third buttons open share links that wrap the concert's address.
		Assert.Contains("open: https://www.facebook.com/sharer/sharer.php?u=http://www.band.example/koncerty/brno", Run("tap buttonBackground 2"));
		Assert.Contains("open: https://plus.google.com/share?url=http://www.band.example/koncerty/brno", Run("tap buttonBackground 3"));
	}

	[Fact]
	public void PlayedResultAppearsInTheScoreLists() {
		StartNamed();
		string screen = Run("tap playground", "tap concerts", "tap songScore");
		Assert.Contains("label \"NEVÁHEJ A POJĎ HRÁT\" (playgroundTitle)", screen);
		// A score from another user is posted for song 2 before playing, so the global list has an
		// entry above the local player.
		Post("/data/score", "score", "900", "hits_in_row", "7", "accuracy", "100", "name", "Eva", "user_id", "someone", "song_id", "2");

		// The waits and key presses are timed to the chart, and the result screen appears after
		// the last wait.
		Run("key Escape", "tap ROZJEZD", "wait 2.98", "key Space", "wait 0.46", "key S", "wait 3");
		Assert.Contains("label \"SCORE\"", Run("wait 3"));
		screen = Run("tap menuRight", "tap songScore 2");
		// The own-scores tab is selected first and lists only this device's results.
		Assert.Contains("toolbar [TVOJE] | GLOBÁLNÍ", screen);
		Assert.Contains("button \"1) JAN\" (songTitle)", screen);
		Assert.DoesNotContain("EVA", screen);
		screen = Run("toolbar 1");
		// The global tab ranks by score, so the posted 900 comes first.
		Assert.Contains("button \"1) EVA\" (songTitle)\nbutton \"900\" (songTime)\nbutton \"2) JAN\" (songTitle)", screen);

		screen = Run("tap 2) JAN");
		Assert.Contains("label \"SCORE JAN\"", screen);
		// The detail shows the score held by the main script's song, the accuracy and the hit
		// streak.
		Assert.Contains("label \"" + Host.MainScript.Song.Score + "\" (songTime)", screen);
		Assert.Contains("label \"29%\" (songTime)", screen);
		Assert.Contains("label \"2\" (songTime)", screen);
	}

	[Fact]
	public void WithoutNetworkTheListsSaySoAndWithoutServerTheyStayEmpty() {
		StartNamed();
		Run("network off");
		string trouble = "label \"OUHA, INTERNET SI DĚLÁ PTÁČKY\" (playgroundTitle)";
		// With the network off, each list shows the same trouble label instead of items.
		Assert.Contains(trouble, Run("tap news"));
		Assert.Contains(trouble, Run("key Escape", "tap concerts"));
		Assert.Contains(trouble, Run("key Escape", "tap playground", "tap concerts", "tap songScore"));

		StopServer();
		// With the server stopped, launching still works, but the lists stay empty and no
		// exception text reaches the screen.
		string screen = Start();
		Assert.DoesNotContain("menuDate", screen);
		Assert.DoesNotContain("menuTitle", Run("tap news"));
		Assert.DoesNotContain("Exception", screen + Run("key Escape", "tap concerts"));
		// The server is started again so that Dispose has a running server to stop.
		StartServer();
	}
}
