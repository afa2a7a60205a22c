// The game server stand-in: war logs. The result of a battle against another player that the client submits
// (SubmitWarLog 220; a level's battle names no opponent) is kept as the attacker's attack log and the defender's
// defence log, under one log id; the battle's result submitted again (the same replay id) takes its place; each side's
// medals are those the fight's replay record (CS_SaveReplay, the same replay id) says it won or lost. GetAttackLog
// (231) hands the player the logs of both kinds not handed yet (a defence log is marked type 1), GetDefenceLog (230)
// the defence logs only; Revenge (213) answers the town of the attacker of the player's defence log.
using System.Collections.Generic;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        private class WarLogEntry
        {
            public long Owner;
            public fight.WarLog Log;
            public bool Handed;
        }

        private readonly List<WarLogEntry> mWarLogs = new List<WarLogEntry>();
        private long mLastLid;
        /// <summary>The medals a fight's attacker and defender won or lost, by replay id (CS_SaveReplay).</summary>
        private readonly Dictionary<string, long[]> mFightMedals = new Dictionary<string, long[]>();

        /// <summary>A fight's replay record (CS_SaveReplay, which may come before or after its SubmitWarLog): its medals go
        /// to the fight's logs.</summary>
        private void KeepFightMedals(CS_SaveReplay fight)
        {
            if (string.IsNullOrEmpty(fight.RId))
                return;
            lock (mWarLogs)
            {
                mFightMedals[fight.RId] = new long[] { fight.AGMedal, fight.DGMedal };
                foreach (WarLogEntry entry in mWarLogs.FindAll(e => e.Log.replay_id == fight.RId))
                {
                    entry.Log.attacker.medal = fight.AGMedal;
                    entry.Log.defender.medal = fight.DGMedal;
                }
            }
        }

        private void KeepWarLog(Player attacker, SubmitWarLog.request result)
        {
            if (result.opponent == 0)
                return;
            Player defender = mPlayers.Get(result.opponent);
            lock (mWarLogs)
            {
                // The client submits a battle's result anew as the battle goes: the battle's logs take the latest.
                List<WarLogEntry> kept = mWarLogs.FindAll(e => e.Log.attacker.uid == attacker.Uid && !string.IsNullOrEmpty(result.replay_id)
                    && e.Log.replay_id == result.replay_id);
                foreach (WarLogEntry entry in kept)
                    entry.Log = WarLog(entry.Log.lid, entry.Log.type, attacker, defender, result);
                if (kept.Count > 0)
                    return;
                long lid = ++mLastLid;
                mWarLogs.Add(new WarLogEntry { Owner = attacker.Uid, Log = WarLog(lid, 0, attacker, defender, result) });
                if (defender != null && defender != attacker)
                    mWarLogs.Add(new WarLogEntry { Owner = defender.Uid, Log = WarLog(lid, 1, attacker, defender, result) });
            }
        }

        /// <summary>The log as one side sees it: type 0 the attacker's, 1 the defender's (who may take revenge).</summary>
        private fight.WarLog WarLog(long lid, long type, Player attacker, Player defender, SubmitWarLog.request result)
        {
            fight.Loot loot = result.loot ?? new fight.Loot();
            town.TownProfile enemy = (type == 0 ? defender : attacker)?.Town.profile;
            long[] medals = mFightMedals.TryGetValue(result.replay_id ?? "", out long[] kept) ? kept : new long[2];
            return new fight.WarLog
            {
                lid = lid, type = type, timestamp = Now, mode = result.mode,
                attacker = new fight.Fighter { uid = attacker.Uid, name = attacker.Town.profile.name ?? "", level = attacker.Town.profile.level, medal = medals[0] },
                defender = defender != null
                    ? new fight.Fighter { uid = defender.Uid, name = defender.Town.profile.name ?? "", level = defender.Town.profile.level, medal = medals[1] }
                    : new fight.Fighter { uid = result.opponent, name = result.def_name ?? "", level = result.def_level, medal = medals[1] },
                loot = new fight.LootLog { star = loot.star, damage = loot.damage, win = loot.star > 0 ? 1 : 0, gold = loot.gold,
                    meat = loot.meat, items = loot.items ?? new List<town.Item>() },
                country = enemy != null ? enemy.country : 0,
                combat_units = result.troops != null && result.troops.combat_units != null ? result.troops.combat_units : new List<fight.CombatUnit>(),
                can_revenge = type, replay_id = result.replay_id ?? "", replay_version = result.replay_version,
            };
        }

        /// <summary>The player's logs not handed yet (only the defence logs when asked), which are handed now.</summary>
        private List<fight.WarLog> HandWarLogs(long uid, bool defenceOnly)
        {
            List<fight.WarLog> logs = new List<fight.WarLog>();
            lock (mWarLogs)
            {
                foreach (WarLogEntry entry in mWarLogs)
                {
                    if (entry.Owner == uid && !entry.Handed && (!defenceOnly || entry.Log.type == 1))
                    {
                        entry.Handed = true;
                        logs.Add(entry.Log);
                    }
                }
            }
            return logs;
        }

        /// <summary>The attacker of the player's defence log, or null.</summary>
        private Player Attacker(long uid, long lid)
        {
            lock (mWarLogs)
            {
                WarLogEntry entry = mWarLogs.Find(e => e.Owner == uid && e.Log.lid == lid && e.Log.type == 1);
                return entry != null ? mPlayers.Get(entry.Log.attacker.uid) : null;
            }
        }
    }
}
