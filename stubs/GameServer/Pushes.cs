// The game server stand-in: the pushes a request brings after its answer. After LoadTown: the timed events' state
// (ChallengeNotify, JimNotify, HeroSamNotify, BossNotify; see Activities.cs), the magic bean's hunt tasks
// (MagicBeanTaskNotify, again after a hunt's claim and after a watering that raised the bean's level), the switches of
// free rewards by video ad and of gift codes (IconSwitchNofity) and a DelayPing, whose echo is logged with its delay.
// A GM command (GmDebug; on this local server anyone may use the GM tools) opens the GM panel with the server's
// switches (GmNotify) and gets its output (LuaOut); the commands are "help", "close" (the panel) and "switch_<name> 0|1"
// (sam, herosam, jim, boss, guild_league), which turns an event on or off for everyone and pushes its state again.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Sproto;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        private const int AdSwitch = 1, GiftCodeSwitch = 3;
        private readonly Dictionary<string, long> mSwitches = new Dictionary<string, long>
            { { "sam", 1 }, { "herosam", 1 }, { "jim", 1 }, { "boss", 1 }, { "guild_league", 1 } };
        private readonly Dictionary<long, long> mPings = new Dictionary<long, long>();
        /// <summary>The bean's level each player's hunts were last pushed at.</summary>
        private readonly Dictionary<long, long> mBeanLevels = new Dictionary<long, long>();
        private long mLastPush;

        private bool Switch(string name)
        {
            lock (mSwitches)
                return mSwitches[name] != 0;
        }

        private void Pushes(Connection connection, int id, SprotoTypeBase request)
        {
            switch (id)
            {
                case Protocol.LoadTown.Tag:
                    foreach (int notify in new[] { Protocol.ChallengeNotify.Tag, Protocol.JimNotify.Tag, Protocol.HeroSamNotify.Tag })
                        connection.Send(notify, 0, EventNotify(connection.Uid, notify));
                    connection.Send(Protocol.BossNotify.Tag, 0, BossNotify(connection.Uid));
                    connection.Send(Protocol.MagicBeanTaskNotify.Tag, 0, BeanTasks(connection.Uid));
                    foreach (long icon in new[] { AdSwitch, GiftCodeSwitch })
                        connection.Send(Protocol.IconSwitchNofity.Tag, 0, new IconSwitchNofity.request { icon_id = icon, status = 1 });
                    long pid = System.Threading.Interlocked.Increment(ref mLastPush);
                    lock (mPings)
                        mPings[pid] = Stopwatch.GetTimestamp();
                    connection.Send(Protocol.DelayPing.Tag, 0, new DelayPing.request { pid = pid });
                    break;
                case Protocol.DelayPing.Tag:
                    long sent;
                    lock (mPings)
                    {
                        if (request == null || !mPings.Remove(((DelayPing.request)request).pid, out sent))
                            break;
                    }
                    Log(connection + " delay " + (Stopwatch.GetTimestamp() - sent) * 1000 / Stopwatch.Frequency + " ms");
                    break;
                case Protocol.ClaimMagicBeanTask.Tag:
                    connection.Send(Protocol.MagicBeanTaskNotify.Tag, 0, BeanTasks(connection.Uid));
                    break;
                case Protocol.UpgradeMagicBean.Tag:
                    // A watering that raised the bean's level: the hunts of the new level.
                    town.MagicBean bean = mPlayers.Get(connection.Uid).Town.buildings.magic_bean;
                    long pushed;
                    lock (mBeanLevels)
                    {
                        if (bean == null || mBeanLevels.TryGetValue(connection.Uid, out pushed) && pushed == bean.level)
                            break;
                    }
                    connection.Send(Protocol.MagicBeanTaskNotify.Tag, 0, BeanTasks(connection.Uid));
                    break;
                case Protocol.GmDebug.Tag:
                    Gm(connection, request == null ? "" : ((GmDebug.request)request).args ?? "");
                    break;
                case Protocol.GuildwarDeclare.Tag:
                    StartWar(connection.Uid); // a declared guild's war, with LordwarStartNotify (Guilds.cs)
                    break;
            }
        }

        /// <summary>
        /// The magic bean's three hunts at the bean's level in the player's town (the lowest level when it has
        /// none): task i gets the rewards Box[ABC]A-C of that ExtendFacilityTemplate row, "type,amount" each, and its
        /// Box[ABC]FinishTime; kept in the town as its hunts.
        /// </summary>
        private MagicBeanTaskNotify.request BeanTasks(long uid)
        {
            town.MagicBean bean = mPlayers.Get(uid).Town.buildings == null ? null : mPlayers.Get(uid).Town.buildings.magic_bean;
            List<XSheetRow> rows = (mSheets.Rows("ExtendFacilityTemplate") ?? new List<XSheetRow>()).FindAll(row => row[3] == "124");
            rows.Sort((a, b) => int.Parse(a[7]).CompareTo(int.Parse(b[7])));
            XSheetRow level = rows.Find(row => bean != null && row[7] == bean.level.ToString()) ?? (rows.Count > 0 ? rows[0] : null);
            if (bean != null)
                lock (mBeanLevels)
                    mBeanLevels[uid] = bean.level;
            MagicBeanTaskNotify.request push = new MagicBeanTaskNotify.request
                { tid = System.Threading.Interlocked.Increment(ref mLastPush), tasks = new List<stat.MagicBeanTask>() };
            for (int task = 0; level != null && task < 3; task++)
            {
                stat.MagicBeanTask hunt = new stat.MagicBeanTask { task_id = task + 1, task_time = long.Parse(level[29 + task * 5]), award = new List<stat.MagicBeanTaskReward>() };
                for (int box = 0; box < 3; box++)
                {
                    string[] reward = level[25 + task * 5 + box].Split(',');
                    if (reward.Length == 2)
                        hunt.award.Add(new stat.MagicBeanTaskReward { mask = 0,
                            award = new common.GiftReward { type = long.Parse(reward[0]), amount = long.Parse(reward[1]) } });
                }
                push.tasks.Add(hunt);
            }
            // Kept as the town's: the town load hands them, a hunt's start takes its box from them (TownKeeping).
            mPlayers.Get(uid).Town.profile.magic_bean_tasks = push.tasks;
            return push;
        }

        private void Gm(Connection connection, string command)
        {
            string[] words = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string output;
            long value;
            if (words.Length == 0 || words[0] == "help")
                output = "help | close | switch_sam, switch_herosam, switch_jim, switch_boss, switch_guild_league 0|1";
            else if (words[0] == "close")
                output = "closed";
            else if (words[0].StartsWith("switch_") && mSwitches.ContainsKey(words[0].Substring(7)) && words.Length == 2 && long.TryParse(words[1], out value))
            {
                lock (mSwitches)
                    mSwitches[words[0].Substring(7)] = value;
                output = words[0] + " = " + value;
                PushToAll(words[0].Substring(7));
            }
            else
                output = "unknown command: " + command.Trim() + " (help lists the commands)";
            lock (mSwitches)
            {
                connection.Send(Protocol.GmNotify.Tag, 0, new GmNotify.request { gm_panel = words.Length > 0 && words[0] == "close" ? 0 : 1,
                    sam = mSwitches["sam"], herosam = mSwitches["herosam"], jim = mSwitches["jim"],
                    challenge_boss = mSwitches["boss"], guild_league = mSwitches["guild_league"] });
            }
            connection.Send(Protocol.LuaOut.Tag, 0, new LuaOut.request { otype = 1, out_str = output });
        }

        /// <summary>A switched event's state again, to every player connected.</summary>
        private void PushToAll(string name)
        {
            int notify = name == "sam" ? Protocol.ChallengeNotify.Tag : name == "jim" ? Protocol.JimNotify.Tag
                : name == "herosam" ? Protocol.HeroSamNotify.Tag : name == "boss" ? Protocol.BossNotify.Tag : 0;
            if (notify == 0)
                return;
            lock (mConnections)
            {
                foreach (Connection player in mConnections)
                {
                    if (player.Uid != 0)
                        player.Send(notify, 0, notify == Protocol.BossNotify.Tag ? BossNotify(player.Uid) : EventNotify(player.Uid, notify));
                }
            }
        }
    }
}
