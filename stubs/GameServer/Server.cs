// The game server stand-in: accepts the client's connections, decodes each sproto request with the game's own
// Protocol table, logs it and answers it. CheckVersion, Create, PlatformLogin and LoadTown get real answers; Match
// gets another player's town (the player's own when there is no one else), Attack, AttackFriend and VisitTown the
// town of the uid asked for, Revenge the town of the attacker of the defence log; what players share (mail, war logs,
// ranks, friends) is in the files of its own; the timed events, the summon, the events board and gift codes are
// answered in Activities.cs, the pushes a request brings (after LoadTown, a GM command) sent in Pushes.cs; a chat line
// goes back to the players as a MsgNotify push, and every other request whose id has a response type gets that
// response with the fields whose names match the request's copied over. No game rule is rebuilt here: resources,
// timers and results stay the client's business.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Sproto;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        private readonly Players mPlayers;
        private readonly List<Connection> mConnections = new List<Connection>();
        private readonly List<guild.MsgData> mChat = new List<guild.MsgData>();
        private TcpListener mListener;
        /// <summary>What Handle answers for a reply sent without a body.</summary>
        private static readonly SprotoTypeBase NoBody = new VisitRawTown.response();

        public Server(string dataFolder)
        {
            mSheets = new Sheets(dataFolder);
            mPlayers = new Players(new StartingTown(mSheets));
            mDataFolder = dataFolder;
            LoadGuildConfig(mSheets);
        }

        /// <summary>Raised on the connection's thread with each request's id and body (null without one), after it is logged.</summary>
        public event Action<int, SprotoTypeBase> Received;

        /// <summary>The port listened on (useful after Start(0)).</summary>
        public int Port { get; private set; }

        public static long Now
        {
            get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
        }

        public static void Log(string text)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
        }

        /// <summary>Listens on 127.0.0.1 at port (0: any free port) and accepts on a background thread; the web side
        /// listens at the port after it (any free one with port 0).</summary>
        public void Start(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
            StartWeb(port == 0 ? 0 : port + 1);
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            mListener.Stop();
            mWeb.Close();
            lock (mConnections)
            {
                foreach (Connection connection in mConnections)
                    connection.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Connection connection = new Connection(this, mListener.AcceptTcpClient());
                    lock (mConnections)
                        mConnections.Add(connection);
                    Thread thread = new Thread(connection.Run);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
            catch (SocketException)
            {
                // Stopped.
            }
        }

        public void Closed(Connection connection)
        {
            lock (mConnections)
                mConnections.Remove(connection);
        }

        /// <summary>The player of a legacy connection, whose messages name none: the one logged in on the game connection
        /// the client opened with it (it opens both at once, so the one accepted nearest to it); 0 while there is none.</summary>
        private long LegacyUid(Connection legacy)
        {
            lock (mConnections)
            {
                foreach (Connection connection in mConnections)
                {
                    if (connection.Sproto && (legacy.Partner == null ||
                        Math.Abs(connection.Accepted - legacy.Accepted) < Math.Abs(legacy.Partner.Accepted - legacy.Accepted)))
                        legacy.Partner = connection;
                }
            }
            return legacy.Partner != null ? legacy.Partner.Uid : 0;
        }

        /// <summary>One sproto request (the packed bytes of a frame) from a connection.</summary>
        public void Receive(Connection connection, byte[] packed)
        {
            byte[] data = new SprotoPack().unpack(packed, 0);
            package head = new package();
            int index = head.init(data, 0);
            int id = (int)head.type;
            long session = head.HasSession ? head.session : 0;
            ProtocolFunctionDictionary.MetaInfo meta = Protocol.Instance.Protocol[id];
            if (meta == null)
            {
                Log(connection + " unknown message id " + id);
                return;
            }
            SprotoTypeBase request = null;
            if (meta.Request != null && data.Length > index)
            {
                byte[] body = new byte[data.Length - index];
                Buffer.BlockCopy(data, index, body, 0, body.Length);
                request = Protocol.Instance.Protocol.GenRequest(id, body, 0);
            }
            Log(connection + " " + id + " " + meta.ProtocolType.Name + (session > 0 ? " session " + session : "") +
                (request != null ? " " + request : ""));
            if (Received != null) Received(id, request);
            SprotoTypeBase response = Handle(connection, id, request);
            if (response == null && meta.Response != null)
            {
                response = Copy(request, meta.Response.Value.Key);
            }
            if (response != null && session > 0)
            {
                connection.Send(id, session, response != NoBody ? response : null);
            }
            Pushes(connection, id, request);
        }

        private SprotoTypeBase Handle(Connection connection, int id, SprotoTypeBase request)
        {
            Player player;
            if (connection.Uid != 0) mPlayers.Keep(connection.Uid, id, request);
            SprotoTypeBase guildAnswer = AnswerGuild(connection, id, request);
            if (guildAnswer != null) return guildAnswer;
            switch (id)
            {
                case Protocol.CheckVersion.Tag:
                    string version = request != null ? ((CheckVersion.request)request).client_version ?? "" : "";
                    return new CheckVersion.response { code = 0, version = version, client_ver = version,
                        salt = "", url = "", lua_conf = "", datasheet_conf = "" };
                case Protocol.Create.Tag:
                    player = mPlayers.Create();
                    return new Create.response { uid = player.Uid, token = player.Token, result = 0 };
                case Protocol.PlatformLogin.Tag:
                    PlatformLogin.request login = (PlatformLogin.request)request ?? new PlatformLogin.request();
                    long errcode;
                    player = mPlayers.Login(login.account_type, login.account_id, login.token ?? "", out errcode);
                    if (player == null)
                        return new PlatformLogin.response { errcode = errcode, uid = 0, timestamp = Now, war_time = 0 };
                    connection.Uid = player.Uid;
                    if (login.account_type == 1)
                        BindFacebook(player.Uid, login.account_id);
                    return new PlatformLogin.response { errcode = 0, uid = player.Uid, timestamp = Now, war_time = 0 };
                case Protocol.Login.Tag:
                    Login.request guest = (Login.request)request ?? new Login.request();
                    player = mPlayers.Login(0, guest.uid.ToString(), guest.token ?? "", out errcode);
                    if (player != null)
                        connection.Uid = player.Uid;
                    return new Login.response { errcode = errcode, timestamp = Now, war_time = 0 };
                case Protocol.LoadTown.Tag:
                    long uid = request != null && ((LoadTown.request)request).uid != 0 ? ((LoadTown.request)request).uid : connection.Uid;
                    player = mPlayers.Get(uid);
                    // A uid no one has: no town, which the client takes as none to load.
                    return player != null ? new LoadTown.response { town = player.Town, timestamp = Now } : new LoadTown.response { timestamp = Now };
                case Protocol.VisitRawTown.Tag:
                    // The stored record of the town asked for (a GM dump): the town's fields that a record has; for a uid no
                    // one has, the answer without a body, which the client takes as none.
                    player = mPlayers.Get(request != null ? ((VisitRawTown.request)request).uid : connection.Uid);
                    return player != null ? new VisitRawTown.response { town = (town.SvrTown)Copy(player.Town, typeof(town.SvrTown)) } : NoBody;
                case Protocol.Match.Tag:
                    // Another player, chosen at random; the player's own town when there is no one else.
                    List<Player> others = mPlayers.All().FindAll(other => other.Uid != connection.Uid);
                    player = others.Count > 0 ? others[Random.Shared.Next(others.Count)] : mPlayers.Get(connection.Uid);
                    return new Match.response { ok = 0, town = player.Town };
                case Protocol.Attack.Tag:
                    player = mPlayers.Get(request != null ? ((Attack.request)request).uid : 0);
                    return player != null ? new Attack.response { ok = 0, town = player.Town } : new Attack.response { ok = 1 };
                case Protocol.AttackFriend.Tag:
                    player = mPlayers.Get(request != null ? ((AttackFriend.request)request).uid : 0);
                    return player != null ? new AttackFriend.response { ok = 0, town = player.Town, gifts = new List<common.GiftReward>() }
                        : new AttackFriend.response { ok = 1 };
                case Protocol.VisitTown.Tag:
                    // The town of the player asked for, to look at.
                    player = mPlayers.Get(request != null ? ((VisitTown.request)request).uid : connection.Uid);
                    return player != null ? new VisitTown.response { town = player.Town } : new VisitTown.response();
                case Protocol.Revenge.Tag:
                    // The town of the attacker of the player's defence log, to attack back.
                    Revenge.request revenge = (Revenge.request)request ?? new Revenge.request();
                    player = Attacker(connection.Uid, revenge.lid);
                    return player != null ? new Revenge.response { ok = 0, lid = revenge.lid, town = player.Town }
                        : new Revenge.response { ok = 1, lid = revenge.lid };
                case Protocol.SubmitWarLog.Tag:
                    if (request != null)
                        KeepWarLog(mPlayers.Get(connection.Uid), (SubmitWarLog.request)request);
                    return null;
                case Protocol.GetAttackLog.Tag:
                    return new GetAttackLog.response { logs = HandWarLogs(connection.Uid, false) };
                case Protocol.GetDefenceLog.Tag:
                    return new GetDefenceLog.response { logs = HandWarLogs(connection.Uid, true) };
                case Protocol.LoadMail.Tag:
                    return new LoadMail.response { mails = Mails(connection.Uid) };
                case Protocol.ClaimMail.Tag:
                    if (request != null)
                        ClaimMail(connection.Uid, (ClaimMail.request)request);
                    return null;
                case Protocol.Rank.Tag:
                    return Rank(mPlayers.Get(connection.Uid), (Rank.request)request ?? new Rank.request());
                case Protocol.GuildRank.Tag:
                case Protocol.GuildLeagueRank.Tag:
                case Protocol.BossGuildRank.Tag:
                case Protocol.BossUserRank.Tag:
                case Protocol.ActivityClaimLog.Tag:
                    return OtherRank(mPlayers.Get(connection.Uid), id, request);
                case Protocol.FriendBind.Tag:
                    BindFacebook(connection.Uid, request != null ? ((FriendBind.request)request).id : null);
                    return new FriendBind.response { result = 2 };
                case Protocol.Bind.Tag:
                    // An account bound to another player: the client's -1 (Bind_Tip_2), nothing rebound.
                    if (request != null && !mPlayers.Bind(((Bind.request)request).account_type, ((Bind.request)request).account_id, connection.Uid))
                        return new Bind.response { errcode = -1, account_type = ((Bind.request)request).account_type };
                    if (request != null && ((Bind.request)request).account_type == 1)
                        BindFacebook(connection.Uid, ((Bind.request)request).account_id);
                    return null;
                case Protocol.QueryFrdFriend.Tag:
                    return Friends(mPlayers.Get(connection.Uid), (QueryFrdFriend.request)request ?? new QueryFrdFriend.request());
                case Protocol.QueryFrdPresent.Tag:
                    return new QueryFrdPresent.response { friends = HeartsWaiting(mPlayers.Get(connection.Uid)) };
                case Protocol.FriendPresent.Tag:
                    if (request != null)
                        GiveHeart(mPlayers.Get(connection.Uid), ((FriendPresent.request)request).recv_frd);
                    return null;
                case Protocol.ConfirmFrdPresent.Tag:
                    if (request != null)
                        TakeHeart(mPlayers.Get(connection.Uid), ((ConfirmFrdPresent.request)request).sender_id);
                    return null;
                case Protocol.StartChallenge.Tag:
                    return new StartChallenge.response { town = Castle(connection, Protocol.ChallengeNotify.Tag) };
                case Protocol.StartJim.Tag:
                    return new StartJim.response { town = Castle(connection, Protocol.JimNotify.Tag) };
                case Protocol.StartHeroSam.Tag:
                    return new StartHeroSam.response { town = Castle(connection, Protocol.HeroSamNotify.Tag) };
                case Protocol.EndChallenge.Tag: case Protocol.EndJim.Tag: case Protocol.EndHeroSam.Tag:
                case Protocol.StartBoss.Tag: case Protocol.EndBoss.Tag: case Protocol.DeclareBoss.Tag: case Protocol.QueryBossHp.Tag:
                    return Event(connection, id, request);
                case Protocol.QueryBulletin.Tag: case Protocol.QueryTxActivity.Tag: case Protocol.QuerySummonConf.Tag:
                case Protocol.SummonHero.Tag: case Protocol.ClaimCdkey.Tag:
                    return Answer(connection, id, request);
                case Protocol.SetTownName.Tag:
                    if (request != null)
                        mPlayers.Get(connection.Uid).Town.profile.name = ((SetTownName.request)request).name ?? "";
                    return null;
                case Protocol.UpdateCountry.Tag:
                    // The player's change (update type 2; 1 is the client's own first setting) counted: the settings allow one.
                    if (request != null)
                        mPlayers.Get(connection.Uid).Town.profile.country = ((UpdateCountry.request)request).country;
                    if (request != null && ((UpdateCountry.request)request).update_type == 2)
                        mPlayers.Get(connection.Uid).Town.personal.modify_country_num++;
                    return null;
                case Protocol.Speak.Tag:
                    if (request != null)
                        Chat(mPlayers.Get(connection.Uid), (Speak.request)request);
                    return null;
                case Protocol.LoadDelayedMsg.Tag:
                    long since = request != null ? ((LoadDelayedMsg.request)request).timestamp : 0;
                    lock (mChat)
                        return new LoadDelayedMsg.response { msgs = mChat.FindAll(line => line.timestamp > since && Hears(connection, line)) };
            }
            return null;
        }

        /// <summary>A chat line: kept for LoadDelayedMsg and pushed to every player connected (MsgNotify).</summary>
        private void Chat(Player player, Speak.request speak)
        {
            town.TownProfile profile = player.Town.profile;
            guild.MsgData line = new guild.MsgData
            {
                timestamp = Now, uid = player.Uid, name = profile.name ?? "", guildid = profile.guild_id,
                type = speak.type, msg = speak.msg ?? "", op = speak.op, op_data = speak.op_data ?? "",
                country = profile.country,
            };
            lock (mChat)
            {
                line.msg_id = mChat.Count + 1;
                mChat.Add(line);
            }
            MsgNotify.request push = new MsgNotify.request { msgs = new List<guild.MsgData> { line } };
            lock (mConnections)
            {
                foreach (Connection connection in mConnections)
                {
                    if (connection.Uid != 0 && Hears(connection, line))
                        connection.Send(Protocol.MsgNotify.Tag, 0, push);
                }
            }
        }

        /// <summary>
        /// A new response of the given type with every field the request also has (same name and type, and
        /// set in the request) copied over.
        /// </summary>
        private static SprotoTypeBase Copy(SprotoTypeBase request, Type responseType)
        {
            SprotoTypeBase response = (SprotoTypeBase)Activator.CreateInstance(responseType);
            if (request == null)
                return response;
            Type requestType = request.GetType();
            foreach (PropertyInfo to in responseType.GetProperties())
            {
                PropertyInfo from = requestType.GetProperty(to.Name);
                if (from == null || !to.CanWrite || from.PropertyType != to.PropertyType)
                    continue;
                PropertyInfo has = requestType.GetProperty("Has" + char.ToUpper(to.Name[0]) + to.Name.Substring(1));
                if (has == null || (bool)has.GetValue(request))
                    to.SetValue(response, from.GetValue(request));
            }
            return response;
        }
    }
}
