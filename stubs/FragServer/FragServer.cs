// Stand-in for the game's web server (load.php and news.php), in memory: it stores the bodies that
// the game sends and answers them as lines of fields. Town, country, lat, lng and news come from
// its settings (--Town=..., --Country=..., --Lat=..., --Lng=..., --News=...).
public static class FragServer
{
	public static void Main(string[] args) => Build(args).Run();

	public static WebApplication Build(string[] args)
	{
		WebApplication app = WebApplication.Create(args);
		var bodies = new List<string>();
		string Setting(string key, string plain) => app.Configuration[key] ?? plain;

		app.MapGet("/load.php", (HttpContext http) => {
			IQueryCollection query = http.Request.Query;
			lock (bodies) {
				if (query["action"] == "set") {
					bodies.Add(string.Join(";", bodies.Count + 1, http.Connection.RemoteIpAddress, Setting("Country", "Switzerland"),
						Setting("Town", "Bern"), query["virtualx"], query["virtualy"], "", Setting("Lat", "46.95"), Setting("Lng", "7.45"),
						"", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "", query["uniform"]));
					return bodies.Count.ToString();
				}
				if (query["actionSub"] == "lastId") return bodies.Count.ToString();
				// The highest id, then each body above actgameobjectid.
				int.TryParse(query["actgameobjectid"], out int after);
				return string.Join("\n", bodies.Skip(after).Prepend(bodies.Count.ToString()));
			}
		});
		app.MapGet("/news.php", () => Setting("News", "no news today"));
		return app;
	}
}
