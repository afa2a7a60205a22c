using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>A web side of a test's own, for answers the server stand-in's web side never gives.</summary>
public partial class GameRun
{
    /// <summary>Listens on a free port of 127.0.0.1 (root: its address) and has answer handle each request (its status,
    /// its body) on a thread of its own, until the listener is closed.</summary>
    public static HttpListener Web(Action<HttpListenerContext> answer, out string root)
    {
        root = "http://127.0.0.1:" + FreePort() + "/";
        HttpListener web = new HttpListener();
        web.Prefixes.Add(root);
        web.Start();
        Thread serve = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = web.GetContext();
                    answer(context);
                    context.Response.Close();
                }
            }
            catch (Exception) { } // closed
        });
        serve.IsBackground = true;
        serve.Start();
        return web;
    }

    /// <summary>A port of 127.0.0.1 that nothing listens on.</summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
