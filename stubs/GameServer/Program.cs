// The game server stand-in: starts the server on 127.0.0.1 at the port given on the command line (7311 when
// none is given; the client's CommonSettings.Port), its web side at the port after it, and runs until it is stopped.
// Usage: GameServer [port] [folder holding the config sheets; default: the repository's src/] [options]
// Options, for the web side's version check: --maintenance CODE (the server is in maintenance, with that code),
// --update URL (a new client must be installed from URL), --backup (the client goes to its backup server); and
// --war-seconds N, a guild (lord) war's length (3600 when not given); --day-seconds N, the stand-in's day (86400 when
// not given), after which the day's counts begin again.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            List<string> plain = new List<string>();
            int maintenance = 0;
            string update = null;
            bool backup = false;
            long warSeconds = 3600;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--maintenance") maintenance = int.Parse(args[++i]);
                else if (args[i] == "--update") update = args[++i];
                else if (args[i] == "--backup") backup = true;
                else if (args[i] == "--war-seconds") warSeconds = long.Parse(args[++i]);
                else if (args[i] == "--day-seconds") TownKeeping.DaySeconds = long.Parse(args[++i]);
                else plain.Add(args[i]);
            }
            int port = plain.Count > 0 ? int.Parse(plain[0]) : 7311;
            string data = plain.Count > 1 ? plain[1] : Sheets.FindDataFolder();
            Server server = new Server(data) { Maintenance = maintenance, UpdateUrl = update, Backup = backup, WarSeconds = warSeconds };
            server.Start(port);
            Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + server.Port + ", its web side on 127.0.0.1:" + server.WebPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
