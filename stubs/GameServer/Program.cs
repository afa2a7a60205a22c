// The game server stand-in: starts the server on 127.0.0.1 at the port given on the command line (7311 when
// none is given; the client's CommonSettings.Port) and runs until it is stopped.
// Usage: GameServer [port] [folder holding the config sheets; default: the repository's src/]
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7311;
            string data = args.Length > 1 ? args[1] : Sheets.FindDataFolder();
            Server server = new Server(data);
            server.Start(port);
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
