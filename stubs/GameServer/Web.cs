// The game server stand-in's web side: the game's web addresses (CommonSettings' URLs) on 127.0.0.1, at a port of
// their own, with the framework's HttpListener. It answers the version check (check_version: maintenance, a forced
// update and the switch to the backup server as the options set them, and the addresses below), gives the login
// notices of Notices.json per language (notice/), the data list (data_list: the MD5 of each data file of the data
// folder, taken when the server starts) and the files as they are now (data/, CLZF2-compressed, as the client keeps
// them), keeps the replays uploaded under their id (replay/upload) and gives them back (replay/download; nil for an
// unknown id), logs and keeps the feedback posted (feedback), and answers each activity image (image/) with a blank
// picture.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    public partial class Server
    {
        private readonly Dictionary<string, string> mDataFiles = new Dictionary<string, string>();
        private readonly Dictionary<string, string> mDataList = new Dictionary<string, string>();
        private string mDataFolder;
        private HttpListener mWeb;

        /// <summary>Maintenance: the code the version check answers as server_status (0: none).</summary>
        public int Maintenance;

        /// <summary>A forced update: the version check answers update_client 1 with this client_url (null: none).</summary>
        public string UpdateUrl;

        /// <summary>The version check sends the client to its backup server (client_status 1).</summary>
        public bool Backup;

        /// <summary>The replays uploaded (the replay's table as the client writes it) by their id.</summary>
        public readonly Dictionary<string, string> Replays = new Dictionary<string, string>();

        /// <summary>The feedback posted, one "name (id): text" a line.</summary>
        public readonly List<string> Feedback = new List<string>();

        /// <summary>The web side's port (after Start).</summary>
        public int WebPort { get; private set; }

        private string WebRoot
        {
            get { return "http://127.0.0.1:" + WebPort + "/"; }
        }

        /// <summary>Lists the data files with their MD5 and listens on 127.0.0.1 at port (0: any free port).</summary>
        private void StartWeb(int port)
        {
            string sep = Path.DirectorySeparatorChar.ToString();
            if (mDataFolder != null && Directory.Exists(mDataFolder))
                foreach (string file in Directory.EnumerateFiles(mDataFolder, "*.dat", SearchOption.AllDirectories)
                    .Where(file => !file.Contains(sep + "bin" + sep) && !file.Contains(sep + "obj" + sep)))
                {
                    string name = Path.GetFileName(file);
                    if (mDataFiles.ContainsKey(name)) continue;
                    mDataFiles[name] = file;
                    mDataList[name] = Convert.ToHexString(MD5.HashData(CLZF2.Compress(File.ReadAllBytes(file)))).ToLowerInvariant();
                }
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            WebPort = port;
            mWeb = new HttpListener();
            mWeb.Prefixes.Add(WebRoot);
            mWeb.Start();
            Thread serve = new Thread(Serve);
            serve.IsBackground = true;
            serve.Start();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = mWeb.GetContext(); }
                catch (Exception) { return; } // stopped
                try
                {
                    Answer(context.Request, context.Response);
                }
                catch (Exception e)
                {
                    Log("web " + context.Request.Url.PathAndQuery + ": " + e.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            NameValueCollection query = request.QueryString;
            NameValueCollection form = new NameValueCollection();
            if (request.HasEntityBody)
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            Log("web " + request.HttpMethod + " " + request.Url.AbsolutePath + request.Url.Query);
            byte[] body = null;
            switch (path[0])
            {
                case "check_version":
                    body = Json(new Dictionary<string, object>
                    {
                        { "code", 0 }, { "data_ver", DataVersion() },
                        { "server_status", Maintenance }, { "client_status", Backup ? 1 : 0 },
                        { "update_client", UpdateUrl != null ? 1 : 0 }, { "client_url", UpdateUrl ?? "" },
                        { "notice_url", WebRoot + "notice/{0}" },
                        { "data_list_url", WebRoot + "data_list" }, { "data_root_url", WebRoot + "data/" },
                    });
                    break;
                case "notice":
                    body = path.Length == 2 ? Notices(path[1]) : path.Length == 3 ? NoticeText(path[1], Path.GetFileNameWithoutExtension(path[2])) : null;
                    break;
                case "data_list":
                    body = Json(new Dictionary<string, object> { { "intact", true }, { "version", DataVersion() }, { "data", mDataList } });
                    break;
                case "data":
                    string file;
                    if (path.Length == 2 && mDataFiles.TryGetValue(path[1], out file))
                        body = CLZF2.Compress(File.ReadAllBytes(file));
                    break;
                case "replay":
                    if (path.Length == 2 && path[1] == "upload" && form["Id"] != null)
                    {
                        lock (Replays) Replays[form["Id"]] = form["Video"] ?? "";
                        Log("web replay " + form["Id"] + " kept, from " + form["Name"]);
                        body = Encoding.UTF8.GetBytes("0");
                    }
                    else if (path.Length == 2 && path[1] == "download")
                    {
                        // An unknown id gets nil, no table: the client's "no such replay" (NoReplayExist).
                        string video;
                        lock (Replays)
                            body = Encoding.UTF8.GetBytes(query["Id"] != null && Replays.TryGetValue(query["Id"], out video) ? video : "nil");
                    }
                    break;
                case "feedback":
                    string line = form["Name"] + " (" + form["Id"] + "): " + form["Content"];
                    lock (Feedback) Feedback.Add(line);
                    Log("web feedback " + line);
                    body = Encoding.UTF8.GetBytes("0");
                    break;
                case "image":
                    body = new UnityEngine.Texture2D(2, 2).EncodeToPNG();
                    break;
            }
            if (body == null)
            {
                response.StatusCode = 404;
                return;
            }
            response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>The data's version: the first digits of the MD5 of its list.</summary>
        private string DataVersion()
        {
            string list = string.Join(";", mDataList.OrderBy(file => file.Key, StringComparer.Ordinal).Select(file => file.Key + "," + file.Value));
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(list))).Substring(0, 8).ToLowerInvariant();
        }

        private static byte[] Json(object value)
        {
            return JsonSerializer.SerializeToUtf8Bytes(value);
        }

        /// <summary>The notices of Notices.json (beside the program) that have a text in this language, without their texts.</summary>
        private byte[] Notices(string lang)
        {
            JsonArray list = new JsonArray();
            foreach (JsonNode notice in ReadNotices())
            {
                if (notice["text"]?[lang] == null) continue;
                JsonObject entry = notice.DeepClone().AsObject();
                entry.Remove("text");
                list.Add(entry);
            }
            return Json(new JsonObject { ["root"] = WebRoot + "notice/", ["notices"] = list });
        }

        private static byte[] NoticeText(string noticeId, string lang)
        {
            JsonNode notice = ReadNotices().FirstOrDefault(n => n["notice_id"]?.ToString() == noticeId);
            string text = notice?["text"]?[lang]?.GetValue<string>();
            return text == null ? null : Encoding.UTF8.GetBytes(text);
        }

        private static JsonArray ReadNotices()
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Notices.json");
            return File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsArray() : new JsonArray();
        }
    }
}
