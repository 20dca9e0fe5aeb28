/*
 * Brings up the score server before any leaderboard test runs. It takes a free loopback port by
 * binding port 0 and releasing it. It then starts the ScoreServer assembly's entry point on that
 * port in a background thread and routes HttpClient traffic through it. Tests seed scores over
 * HTTP and set the player's name, id and MaxLevel in PlayerPrefs. They then check the listed
 * ranking and what the LeaderBoard scene posted back.
 */
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class LeaderBoardTests : GameTest
{
    // The game reaches the score server's stand-in through a proxy, as with http_proxy in the README.
    static LeaderBoardTests()
    {
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
        free.Stop();
        new Thread(() => Assembly.Load("ScoreServer").EntryPoint.Invoke(null, new object[] { new[] { port } })) { IsBackground = true }.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        // This polls at most 100 times, 100 ms apart, so it waits about ten seconds for the server
        // to answer before tests go ahead anyway.
        for (int i = 0; i < 100 && Get("getscore.php") == null; i++)
            Thread.Sleep(100);
    }

    static string Get(string page)
    {
        try
        {
            return new HttpClient().GetStringAsync("http://scores.example/" + page).Result;
        }
        catch (System.AggregateException)
        {
            // A failed request gives null, which is how the startup loop tells the server is not
            // up yet.
            return null;
        }
    }

    [Fact]
    public void ScoresAreListedHighestFirstAndTheUnlockedLevelIsPosted()
    {
        Get("postscore.php?idfacebook=1&score=3&name=Ann&hash=x");
        Get("postscore.php?idfacebook=2&score=7&name=Bob&hash=x");
        PlayerPrefs.SetString("fbname", Base64.Base64Encode("Me"));
        PlayerPrefs.SetString("idFacebook", Base64.Base64Encode("42"));
        Save("MaxLevel", 5);
        string log = Play("load LeaderBoard", "wait 1", "show");
        Assert.Contains("rank: 1\nname: Bob\nscore: 7\nrank: 2\nname: Ann\nscore: 3\n", log);
        Assert.Contains("post=ok", log);
        Assert.Contains("42\tMe\t5", Get("getscore.php"));

        // In the second run the list still shows Me with the earlier 5, ranked second under Bob's
        // 7 and above Ann's 3. Afterwards the server holds 6.
        Save("MaxLevel", 6);
        log = Play("load LeaderBoard", "wait 1", "show");
        Assert.Contains("rank: 2\nname: Me\nscore: 5\n", log);
        Assert.Contains("42\tMe\t6", Get("getscore.php"));

        Play("key escape");
        Assert.Equal("GameMenu", Application.loadedLevelName);
    }

    [Fact]
    public void WithNoPlayerLoggedInNothingIsFetched()
    {
        string log = Play("load LeaderBoard", "wait 1", "show");
        // With no fbname or idFacebook saved, that text must not appear and the login button is
        // offered instead.
        Assert.DoesNotContain("cattungnguoi", log);
        Assert.Contains("btnFaceBook: Log in with Facebook", log);
    }
}
