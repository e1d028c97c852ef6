// Stand-in for the game's server: answers the POSTs that the game sends to http://coin.game.example/,
// keeping each id's coins and monsters in memory and reading items.csv and info.csv at each request.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

var app = WebApplication.Create(args);
var tokens = app.Configuration.GetSection("Tokens").Get<string[]>();
var coins = new ConcurrentDictionary<string, int>();
var monsters = new ConcurrentDictionary<string, ConcurrentBag<string>>();

// the rows of a data file, its comment lines left out
string[] rows(string file) => File.ReadAllLines(Path.Combine(app.Environment.ContentRootPath, file)).Where(l => l != "" && !l.StartsWith("#")).ToArray();

void answer(string path, Func<IFormCollection, string> handler) =>
    app.MapPost(path, async (HttpRequest request) => handler(await request.ReadFormAsync()));

answer("/loadcoin.php", form => coins.GetValueOrDefault(form["id"]).ToString());
answer("/save.php", form => (coins[form["id"]] = int.Parse(form["chicoin"])).ToString());
answer("/gacya.php", form => {
    if (!tokens.Contains((string)form["token"])) return "error";
    string[] items = rows("items.csv");
    return items[Random.Shared.Next(items.Length)];
});
answer("/savegacya.php", form => {
    monsters.GetOrAdd(form["id"], _ => new ConcurrentBag<string>()).Add(form["monsterid"]);
    return form["monsterid"];
});
answer("/get_saishin.php", form => rows("info.csv").Length.ToString());
answer("/info.php", form => {
    string[] news = rows("info.csv");
    return int.Parse(form["infoid"]) >= news.Length ? "saishin" : string.Join("\n", news);
});
app.MapGet("/img/{name}", () => Results.File(Path.Combine(app.Environment.ContentRootPath, "blank.png"), "image/png"));

app.Run();
