// Stand-in for the game's score server (getscore.php and postscore.php) on 127.0.0.1:PORT; the
// scores live in memory.
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;

Dictionary<string, string[]> scores = new Dictionary<string, string[]>();
WebApplication app = WebApplication.Create();
app.MapGet("/getscore.php", () =>
{
    lock (scores)
        return string.Concat(scores.Values.OrderByDescending(s => int.Parse(s[2])).Select(s => string.Join("\t", s) + "cattungnguoi")) + "\n";
});
app.MapGet("/postscore.php", (string idfacebook, int score, string name) =>
{
    lock (scores)
        scores[idfacebook] = new[] { idfacebook, name, score.ToString() };
    return "ok";
});
app.Run("http://127.0.0.1:" + args[0]);
