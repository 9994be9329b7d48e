using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Game.Entity;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests;

/// <summary>
/// A fresh scene and database in a folder of its own for each test, set up by the example's host
/// with the Sns server's settings (WeiboFactory reads them once a process), and the console it writes.
/// </summary>
public abstract class Play : IDisposable
{
    static readonly int Port = FreePort();
    static SnsServer server;

    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "sns-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter console = new StringWriter();
    readonly TextWriter original = Console.Out;

    protected Play()
    {
        Player.Reset();
        Console.SetOut(console);
        string root = "http://127.0.0.1:" + Port + "/";
        Host.Setup(Folder, "1280x720@320", new[] { "WeiboUrlRoot=" + root + "weibo/", "WeiboRedirectUrl=" + root + "weibo/callback",
            "TXUrlRoot=" + root + "tx/", "TXRedirectUrl=" + root + "tx/callback" });
    }

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>The Sns server with the seed's app keys, started once for all tests.</summary>
    protected static SnsServer Server
    {
        get
        {
            if (server == null)
            {
                server = new SnsServer(Port, "weibo-app-key", "weibo-app-secret", "tx-app-key", "tx-app-secret", "Fatty");
                server.Start();
            }
            return server;
        }
    }

    protected string Output { get { return console.ToString(); } }

    protected int Count(string text) { return Output.Split(text).Length - 1; }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static string Text(string name) { return Find(name).GetComponent<UILabel>().text; }

    protected static DataTable Query(string sql, params object[] args)
    {
        SqliteDatabase db = new SqliteDatabase();
        db.Open(DBManager.DatabasePath);
        try
        {
            if (args.Length > 0)
            {
                db.ExecuteNonQuery(sql, args);
                return null;
            }
            return db.ExecuteQuery(sql);
        }
        finally
        {
            db.Close();
        }
    }

    public void Dispose()
    {
        Console.SetOut(original);
        Player.Reset();
        Directory.Delete(Folder, true);
    }
}

public class Runner : MonoBehaviour
{
}
