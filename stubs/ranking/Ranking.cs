// Stand-in for the game's ranking server (a game's server, not rebuilt), in memory.
public static class RankingServer
{
	// Monday 00:00 (local time) of the week holding the time
	static DateTime Week(DateTime local){
		DateTime d = local.Date;
		return d.AddDays(-(((int)d.DayOfWeek + 6) % 7));
	}

	static DateTime Local(long t){
		return DateTimeOffset.FromUnixTimeSeconds(t).LocalDateTime;
	}

	// Each server keeps its own counts.
	public static WebApplication Create(int port){
		object gate = new object();
		var counts = new Dictionary<(DateTime week, string user), long>();
		var last_t = new Dictionary<string, long>();

		// 1 + users with a higher count in the week; 0 when the user has no entry
		int Rank(DateTime week, string user){
			if(!counts.TryGetValue((week, user), out long c)) return 0;
			return 1 + counts.Count(e => e.Key.week == week && e.Value > c);
		}

		var builder = WebApplication.CreateBuilder();
		builder.Logging.SetMinimumLevel(LogLevel.Warning);
		builder.WebHost.UseUrls("http://127.0.0.1:" + port);
		var app = builder.Build();

		app.MapPost("/cgi-bin/sp_btl/add.cgi", async (HttpRequest req) => {
			var f = await req.ReadFormAsync();
			string u = f["u"];
			long c = long.Parse(f["c"]), t = long.Parse(f["t"]);
			lock(gate){
				counts[(Week(Local(t)), u)] = c;
				last_t[u] = t;
			}
			return "ok";
		});

		app.MapGet("/{app}/{user}.json", (string user) => {
			long now = DateTimeOffset.Now.ToUnixTimeSeconds();
			DateTime week = Week(DateTime.Now);
			lock(gate){
				bool bad = !last_t.TryGetValue(user, out long t) || Math.Abs(now - t) > 600;
				var top = counts.Where(e => e.Key.week == week)
					.Select(e => e.Value).OrderByDescending(v => v).Take(3)
					.Select(v => new { count = v }).ToList();
				return Results.Json(new {
					status = bad ? "1" : "0",
					now_rank = Rank(week, user),
					old_rank = Rank(week.AddDays(-7), user),
					top_ranking = top
				});
			}
		});
		return app;
	}

	public static void Main(string[] args){
		Create(int.Parse(args[0])).Run();
	}
}
