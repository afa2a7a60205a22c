// The game server stand-in: reads the config sheets the client ships (XSheet text: a line of column names, then
// rows of cells each ending in ':'), found by file name under a data folder, with the game's own XSheet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class Sheets
    {
        private readonly string mFolder;
        private readonly object mConfigLock = new object();
        private MoonSharp.Interpreter.Script mConfig;

        public Sheets(string folder)
        {
            mFolder = folder;
        }

        /// <summary>The repository's src/ folder, looked for above the working folder and the program.</summary>
        public static string FindDataFolder()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
                        return Path.Combine(dir.FullName, "src");
                }
            }
            return null;
        }

        /// <summary>The rows of a sheet (e.g. "CastleTemplate"), or null when the sheet is not there.</summary>
        public List<XSheetRow> Rows(string name)
        {
            string path = Find(name);
            if (path == null)
                return null;
            try
            {
                return XSheet.ParseString(File.ReadAllText(path)).Rows;
            }
            catch (Exception e)
            {
                Server.Log("can not read " + path + ": " + e.Message);
                return null;
            }
        }

        /// <summary>A number the client's Lua config (ClientConfig.dat) sets as "key = number", or the first number its
        /// function "key" returns (GetPointMax's "return 10 * level": 10), or 0.</summary>
        public long Config(string key)
        {
            string path = Find("ClientConfig");
            var number = System.Text.RegularExpressions.Regex.Match(path == null ? "" : File.ReadAllText(path), @"\b" + key + @"\s*(?:=|\([^)]*\)\s*return)\s*(\d+)");
            return number.Success ? long.Parse(number.Groups[1].Value) : 0;
        }

        /// <summary>What a function of the client's Lua config (ClientConfig.dat, run once) gives for the arguments, or nil
        /// when the config has no such function.</summary>
        public MoonSharp.Interpreter.DynValue Call(string function, params object[] args)
        {
            lock (mConfigLock)
            {
                if (mConfig == null)
                {
                    mConfig = new MoonSharp.Interpreter.Script();
                    string path = Find("ClientConfig");
                    if (path != null)
                        mConfig.DoString(File.ReadAllText(path));
                }
                MoonSharp.Interpreter.DynValue called = mConfig.Globals.Get(function);
                return called.Type == MoonSharp.Interpreter.DataType.Function ? mConfig.Call(called, args) : MoonSharp.Interpreter.DynValue.Nil;
            }
        }

        private string Find(string name)
        {
            if (mFolder == null || !Directory.Exists(mFolder))
                return null;
            string sep = Path.DirectorySeparatorChar.ToString();
            return Directory.EnumerateFiles(mFolder, "*", SearchOption.AllDirectories)
                .Where(file => !file.Contains(sep + "bin" + sep) && !file.Contains(sep + "obj" + sep))
                .FirstOrDefault(file => Path.GetFileName(file) == name + ".dat" || Path.GetFileName(file) == name + ".txt");
        }
    }
}
