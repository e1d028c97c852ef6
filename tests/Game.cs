// The game played through the example's scenes and the engine stand-in's frame loop, with the game server
// stand-in started here on a free loopback port and the game's HTTP pointed at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the test classes; xUnit makes a new instance per test, so the constructor resets state
/// for each one.
/// </summary>
public class Game {
    /// <summary>
    /// Initialised once, on first use of Game, so every test shares one server and its in-memory
    /// coins.
    /// </summary>
    static readonly string server = start_server();
    protected StringWriter output = new StringWriter();

    public Game() {
        HttpClient.DefaultProxy = new WebProxy(server);
        // Tests read printed lines from here with Assert.Contains.
        Console.SetOut(output);
        // Statics outlive a test, so each test resets them to their starting values.
        buttonnum.buttonct = 9;
        buttonnum2.buttonct2 = 9;
        walk_player_script2.playerhp = 50;
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
    }

    static int free_port() {
        // Port 0 lets the system pick a free port; the listener stops so the server can bind it.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// A URL on which nothing listens, for requests that must fail to connect.
    /// </summary>
    protected static string closed_port() {
        return "http://127.0.0.1:" + free_port();
    }

    static string start_server() {
        int port = free_port();
        string[] args = { "--urls", "http://127.0.0.1:" + port, "--contentRoot", AppContext.BaseDirectory, "--Logging:LogLevel:Default=Warning" };
        MethodInfo main = Assembly.Load("GameServer").EntryPoint;
        // Runs the server's entry point on a background thread, because it blocks until the
        // process ends.
        new Thread(() => main.Invoke(null, new object[] { args })) { IsBackground = true }.Start();
        using (HttpClient client = new HttpClient()) {
            // Polls up to 100 times, 100 ms apart; any HTTP reply ends the loop, and only a
            // refused connection throws.
            for (int i = 0; i < 100; i++) {
                try {
                    client.GetAsync("http://127.0.0.1:" + port + "/img/1.png").Wait();
                    break;
                } catch (AggregateException) {
                    Thread.Sleep(100);
                }
            }
        }
        return "http://127.0.0.1:" + port;
    }

    // sends each request on to the server and keeps its path; the next request for path busy gets a 503
    protected class Route : IWebProxy {
        public List<string> paths = new List<string>();
        public string busy;

        public Uri GetProxy(Uri uri) {
            lock (paths) paths.Add(uri.AbsolutePath);
            // Only the first request for busy after it is set goes to the one-shot listener, which
            // answers 503.
            if (uri.AbsolutePath != busy) return new Uri(server);
            busy = null;
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.AcceptTcpClientAsync().ContinueWith(accepted => {
                using (Socket client = accepted.Result.Client) {
                    // Reads the request, replies, stops sending and reads until the client closes,
                    // so the socket is not closed with data unread.
                    client.Receive(new byte[4096]);
                    client.Send(Encoding.ASCII.GetBytes("HTTP/1.1 503 Service Temporarily Unavailable\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                    client.Shutdown(SocketShutdown.Send);
                    while (client.Receive(new byte[4096]) > 0) ;
                }
                listener.Stop();
            });
            return new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }

        public bool IsBypassed(Uri uri) {
            // Nothing bypasses the proxy, so loopback requests reach GetProxy too.
            return false;
        }

        public ICredentials Credentials { get; set; }
    }

    protected static void run(params string[] commands) {
        foreach (string command in commands) Host.command(command);
    }

    protected static T find<T>(string name) {
        return Engine.find(name).GetComponent<T>();
    }

    protected static bool shown(string name) {
        return Engine.find(name).activeSelf;
    }

    protected static string sprite(string name) {
        return find<SpriteRenderer>(name).sprite?.name;
    }

    // runs the frames until the server's answer has done its work, 5 seconds at most
    protected static void until(Func<bool> done) {
        // At most 100 waits of 0.05 s, about 5 s.
        for (int i = 0; i < 100 && !done(); i++) run("wait 0.05");
    }

    // the player's coins on the server
    protected static void coins(int chicoin) {
        var fields = new Dictionary<string, string> { { "token", "YOUR_SERVER_TOKEN" }, { "id", cre_userid.GetOrCreateUUID() }, { "chicoin", chicoin.ToString() } };
        bool saved = false;
        // Saves the count under this device's ID through the game's HTTP class, then runs frames
        // until the reply arrives.
        HTTP.Post("http://coin.game.example/save.php", fields, www => saved = true);
        until(() => saved);
    }
}
