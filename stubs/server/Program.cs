// Replacement for the band's web backend (band-api.example: users and scores; www.band.example: news and concerts).
// A small working server written from the app's calls: users and scores are kept in memory, news and concerts are
// read from the JSON data file named with --data (default: sample-data.json beside the program).
// Start: dotnet Server.dll --urls http://127.0.0.1:5080 [--data file.json]
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

BandServer.Create(args).Run();

public static class BandServer {
	public static WebApplication Create(string[] args) {
		WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		WebApplication app = builder.Build();
		JsonObject data = JsonNode.Parse(File.ReadAllText(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "sample-data.json"))).AsObject();
		List<JsonObject> users = new List<JsonObject>();
		List<JsonObject> scores = new List<JsonObject>();

		app.MapPost("/users", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			JsonObject user = new JsonObject {
				["_id"] = Guid.NewGuid().ToString("N"),
				["__v"] = 0,
				["name"] = form["name"].ToString(),
				["range"] = form["range"].ToString(),
				["platforms"] = new JsonArray(new JsonObject { ["platform"] = form["platform"].ToString(), ["registrationId"] = form["registrationId"].ToString() })
			};
			lock (users) {
				users.Add(user);
				return Json(user);
			}
		});

		app.MapGet("/users/{id}", (string id) => {
			lock (users) {
				JsonObject user = users.Find(u => (string)u["_id"] == id);
				return user == null ? Results.NotFound() : Json(user);
			}
		});

		// The first user that the filter matches, as one object.
		app.MapGet("/users", (HttpRequest request) => {
			lock (users) {
				JsonObject user = Query(users, request).FirstOrDefault();
				return user == null ? Results.NotFound() : Json(user);
			}
		});

		// A PUT sent as a POST: methodUrl names the resource, the other fields are its new values.
		app.MapPost("/method/put", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			string path = new Uri(form["methodUrl"].ToString()).AbsolutePath;
			Match match = Regex.Match(path, "^/users/([^/]+)(?:/platform/([^/]+))?$");
			if (!match.Success) {
				return Results.NotFound();
			}
			lock (users) {
				JsonObject user = users.Find(u => (string)u["_id"] == match.Groups[1].Value);
				if (user == null) {
					return Results.NotFound();
				}
				if (match.Groups[2].Success) {
					JsonArray platforms = user["platforms"].AsArray();
					JsonObject platform = platforms.OfType<JsonObject>().FirstOrDefault(p => (string)p["platform"] == match.Groups[2].Value);
					if (platform == null) {
						platform = new JsonObject { ["platform"] = match.Groups[2].Value };
						platforms.Add(platform);
					}
					platform["registrationId"] = form["registrationId"].ToString();
				} else {
					foreach (string field in new[] { "name", "location", "locationLtd", "locationLng", "range" }) {
						if (form.ContainsKey(field)) {
							user[field] = form[field].ToString();
						}
					}
				}
				user["__v"] = (int)user["__v"] + 1;
				return Json(user);
			}
		});

		app.MapPost("/data/score", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			JsonObject row = new JsonObject { ["_id"] = Guid.NewGuid().ToString("N") };
			foreach (string field in new[] { "score", "hits_in_row", "accuracy" }) {
				row[field] = double.Parse(form[field].ToString(), CultureInfo.InvariantCulture);
			}
			foreach (string field in new[] { "name", "user_id", "song_id" }) {
				row[field] = form[field].ToString();
			}
			lock (scores) {
				scores.Add(row);
				return Json(row);
			}
		});

		app.MapGet("/data/score", (HttpRequest request) => {
			lock (scores) {
				return Json(new JsonArray(Query(scores, request).Select(row => row.DeepClone()).ToArray()));
			}
		});

		// Newest first, at most limit.
		app.MapPost("/api/news", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			IEnumerable<JsonNode> news = data["news"].AsArray().OrderByDescending(item => (string)item["date"], StringComparer.Ordinal);
			return Json(new JsonArray(news.Take(Limit(form)).Select(item => item.DeepClone()).ToArray()));
		});

		// Soonest first, at most limit; with gpsLatitude, gpsLongitude and gpsRadius (km) only those within the radius.
		app.MapPost("/api/concerts", async (HttpRequest request) => {
			IFormCollection form = await request.ReadFormAsync();
			IEnumerable<JsonNode> concerts = data["concerts"].AsArray().OrderBy(item => (string)item["dateStart"], StringComparer.Ordinal);
			if (form.ContainsKey("gpsRadius")) {
				double latitude = Number(form["gpsLatitude"]);
				double longitude = Number(form["gpsLongitude"]);
				double radius = Number(form["gpsRadius"]);
				concerts = concerts.Where(item => Distance(latitude, longitude, (double)item["latitude"], (double)item["longitude"]) <= radius);
			}
			return Json(new JsonArray(concerts.Take(Limit(form)).Select(item => item.DeepClone()).ToArray()));
		});

		return app;
	}

	private static IResult Json(JsonNode node) {
		return Results.Text(node.ToJsonString(), "application/json");
	}

	private static double Number(string text) {
		return double.Parse(text, CultureInfo.InvariantCulture);
	}

	private static int Limit(IFormCollection form) {
		return form.ContainsKey("limit") ? int.Parse(form["limit"].ToString()) : int.MaxValue;
	}

	// Great-circle distance in km.
	public static double Distance(double latitude1, double longitude1, double latitude2, double longitude2) {
		double toRadians = Math.PI / 180.0;
		double a = Math.Pow(Math.Sin((latitude2 - latitude1) * toRadians / 2), 2) + Math.Cos(latitude1 * toRadians) * Math.Cos(latitude2 * toRadians) * Math.Pow(Math.Sin((longitude2 - longitude1) * toRadians / 2), 2);
		return 2 * 6371.0 * Math.Asin(Math.Sqrt(a));
	}

	// $filter ('field' eq 'value' or 'field' in 'value', joined by and), $orderby (field desc|asc) and $top.
	private static IEnumerable<JsonObject> Query(List<JsonObject> rows, HttpRequest request) {
		string filter = request.Query["$filter"].ToString();
		IEnumerable<JsonObject> found = rows.Where(row => filter == string.Empty || Regex.Split(filter, @"\s+and\s+").All(condition => Matches(row, condition)));
		Match order = Regex.Match(request.Query["$orderby"].ToString(), @"^\s*(\S+)(?:\s+(asc|desc))?\s*$");
		if (order.Success) {
			Func<JsonObject, double> key = row => row[order.Groups[1].Value] == null ? 0 : (double)row[order.Groups[1].Value];
			found = order.Groups[2].Value == "desc" ? found.OrderByDescending(key) : found.OrderBy(key);
		}
		int top;
		return int.TryParse(request.Query["$top"], out top) ? found.Take(top) : found;
	}

	private static bool Matches(JsonObject row, string condition) {
		Match match = Regex.Match(condition.Trim(), @"^'([^']+)'\s+(eq|in)\s+(.*)$");
		if (!match.Success) {
			return false;
		}
		List<string> wanted = Regex.Matches(match.Groups[3].Value, "'([^']*)'").Select(m => m.Groups[1].Value).ToList();
		return Values(row, match.Groups[1].Value.Split('.')).Any(wanted.Contains);
	}

	// The values at a dotted path; lists on the way are searched item by item.
	private static IEnumerable<string> Values(JsonNode node, IEnumerable<string> path) {
		if (node is JsonArray array) {
			return array.SelectMany(item => Values(item, path));
		}
		if (!path.Any()) {
			return node == null ? Enumerable.Empty<string>() : new[] { node is JsonValue value && value.TryGetValue(out string text) ? text : node.ToJsonString() };
		}
		return node is JsonObject obj ? Values(obj[path.First()], path.Skip(1)) : Enumerable.Empty<string>();
	}
}
