using System.Net;
using System.Text.Json.Nodes;
using Xunit;

// The rules of the backend replacement that the online jobs rest on.
public class ServerTests : OnlineTest {
	private JsonNode Register(string name, string registrationId) {
		return PostJson("/users", "registrationId", registrationId, "platform", "android", "name", name, "range", "40", "application", "sampleband");
	}

	[Fact]
	public void UsersAreFoundByIdOrRegistrationIdAndUnknownOnesAreMissing() {
		string id = (string)Register("Jan", "reg-1")["_id"];
		Register("Eva", "reg-2");
		Assert.Equal("Jan", (string)Get("/users/" + id)["name"]);
		Assert.Equal("Eva", (string)Get("/users?$filter='platforms.registrationId' in 'reg-2'&$top=1")["name"]);
		Assert.Equal(HttpStatusCode.NotFound, Status("/users/nobody"));
		Assert.Equal(HttpStatusCode.NotFound, Status("/users?$filter='platforms.registrationId' in 'reg-9'&$top=1"));
	}

	[Fact]
	public void MethodPutUpdatesThePlatformOrTheProfileAndBumpsTheVersion() {
		string id = (string)Register("Jan", "reg-1")["_id"];
		JsonNode user = PostJson("/method/put", "registrationId", "reg-new", "methodUrl", "https://band-api.example/users/" + id + "/platform/android?application=x");
		Assert.Equal("reg-new", (string)user["platforms"][0]["registrationId"]);
		Assert.Equal(1, (int)user["__v"]);
		user = PostJson("/method/put", "__v", "1", "name", "Honza", "locationLtd", "50.1", "locationLng", "14.4", "range", "25", "methodUrl", "https://band-api.example/users/" + id);
		Assert.Equal(new[] { "Honza", "50.1", "14.4", "25" }, new[] { (string)user["name"], (string)user["locationLtd"], (string)user["locationLng"], (string)user["range"] });
		Assert.Equal(2, (int)user["__v"]);
		Assert.Equal(HttpStatusCode.NotFound, Post("/method/put", "name", "X", "methodUrl", "https://band-api.example/users/nobody").StatusCode);
		Assert.Equal(HttpStatusCode.NotFound, Post("/method/put", "name", "X", "methodUrl", "https://band-api.example/other/" + id).StatusCode);
	}

	[Fact]
	public void ScoresAreFilteredOrderedBestFirstAndCut() {
		for (int i = 0; i < 12; i++) {
			Post("/data/score", "score", (i * 10).ToString(), "hits_in_row", "1", "accuracy", "50", "name", "P" + i, "user_id", i % 2 == 0 ? "even" : "odd", "song_id", i < 11 ? "1" : "2");
		}
		JsonArray rows = Get("/data/score?$filter='song_id' eq '1'&$orderby=score desc&$top=10").AsArray();
		Assert.Equal(10, rows.Count);
		Assert.Equal(100.0, (double)rows[0]["score"]);
		Assert.Equal(10.0, (double)rows[9]["score"]);
		rows = Get("/data/score?$filter='user_id' eq 'odd' and 'song_id' eq '1'&$orderby=score desc&$top=10").AsArray();
		Assert.Equal(new[] { 90.0, 70.0, 50.0, 30.0, 10.0 }, rows.Select(row => (double)row["score"]));
	}

	[Fact]
	public void NewsComeNewestFirstAndConcertsSoonestFirstWithinTheRadius() {
		JsonArray news = PostJson("/api/news", "limit", "2").AsArray();
		Assert.Equal(new[] { "2026-12-01", "2026-11-20" }, news.Select(item => (string)item["date"]));
		JsonArray concerts = PostJson("/api/concerts", "limit", "10").AsArray();
		Assert.Equal(new[] { "Plzeň, Papírna", "Praha, Lucerna", "Brno, Fléda", "Ostrava, Barrák" }, concerts.Select(item => (string)item["place"]));
		// Brno lies about 170 km from Prague; Plzeň about 85 km.
		concerts = PostJson("/api/concerts", "limit", "10", "gpsLatitude", "50.0755", "gpsLongitude", "14.4378", "gpsRadius", "100").AsArray();
		Assert.Equal(new[] { "Plzeň, Papírna", "Praha, Lucerna" }, concerts.Select(item => (string)item["place"]));
	}
}
