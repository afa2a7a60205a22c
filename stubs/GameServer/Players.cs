// The game server stand-in: the players it knows, each with a token and a town kept in memory for as long as
// the server runs. A guest logs in with the uid and the token Create gave it; a platform account (Facebook,
// Google Play, Game Center) by its platform id, which the platform vouches for: one the server does not know gets
// a new starting town, one bound to a guest (Bind) reaches that guest's town.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Player
    {
        public long Uid;
        public string Token;
        public SprotoType.town.Town Town;
    }

    public class Players
    {
        private readonly StartingTown mStartingTown;
        private readonly TownKeeping mKeeping;
        private readonly Dictionary<long, Player> mPlayers = new Dictionary<long, Player>();
        private readonly Dictionary<string, long> mAccounts = new Dictionary<string, long>();
        private long mLastUid = 10000;

        public Players(StartingTown startingTown)
        {
            mStartingTown = startingTown;
            mKeeping = new TownKeeping(startingTown);
        }

        /// <summary>Takes what a request of the player reports into the player's town (TownKeeping).</summary>
        public void Keep(long uid, int id, Sproto.SprotoTypeBase request)
        {
            mKeeping.Keep(Get(uid).Town, id, request);
        }

        /// <summary>Takes what a legacy message reports: a town save (CS_TownSave) of the player (uid 0: none known), a fight's
        /// medals (CS_SaveReplay) of its attacker and defender.</summary>
        public void KeepLegacy(long uid, MSerialize message)
        {
            CS_TownSave save = message as CS_TownSave;
            if (save != null && Get(uid) != null)
                mKeeping.KeepTownSave(Get(uid).Town, save.TownChange);
            CS_SaveReplay fight = message as CS_SaveReplay;
            Player attacker = fight != null ? Get(fight.AId) : null, defender = fight != null ? Get(fight.DId) : null;
            if (attacker != null)
                TownKeeping.KeepMedals(attacker.Town, fight.AGMedal);
            if (defender != null && defender != attacker)
                TownKeeping.KeepMedals(defender.Town, fight.DGMedal);
        }

        /// <summary>A new guest account (Create).</summary>
        public Player Create()
        {
            lock (mPlayers)
                return New();
        }

        /// <summary>
        /// The player of a login, or null with the error code: a guest (account type 0) logs in with its uid and
        /// the token Create gave it (the client's codes: -1 no such account, -3 another token), any other account by its
        /// platform id.
        /// </summary>
        public Player Login(long accountType, string accountId, string token, out long errcode)
        {
            lock (mPlayers)
            {
                long uid;
                errcode = 0;
                if (accountType == 0)
                {
                    Player guest = long.TryParse(accountId, out uid) ? Get(uid) : null;
                    errcode = guest == null ? -1 : guest.Token != token ? -3 : 0;
                    return errcode == 0 ? guest : null;
                }
                string key = accountType + ":" + accountId;
                if (!mAccounts.TryGetValue(key, out uid))
                {
                    uid = New().Uid;
                    mAccounts.Add(key, uid);
                }
                return Get(uid);
            }
        }

        /// <summary>Binds a platform account to the player (Bind): its logins go to that player from then on. An account
        /// bound to another player stays with it (false).</summary>
        public bool Bind(long accountType, string accountId, long uid)
        {
            lock (mPlayers)
            {
                long bound;
                if (mAccounts.TryGetValue(accountType + ":" + accountId, out bound) && bound != uid)
                    return false;
                mAccounts[accountType + ":" + accountId] = uid;
                return true;
            }
        }

        /// <summary>The player a platform account is bound to (its Bind or its first login), 0 when none is.</summary>
        public long Bound(long accountType, string accountId)
        {
            lock (mPlayers)
            {
                long uid;
                return mAccounts.TryGetValue(accountType + ":" + accountId, out uid) ? uid : 0;
            }
        }

        /// <summary>Every player there is, in the order of their uids.</summary>
        public List<Player> All()
        {
            lock (mPlayers)
            {
                List<Player> all = new List<Player>(mPlayers.Values);
                all.Sort((a, b) => a.Uid.CompareTo(b.Uid));
                return all;
            }
        }

        /// <summary>The player with this uid, or null when no one has it (a player is made only by Create or a new
        /// platform account's login).</summary>
        public Player Get(long uid)
        {
            lock (mPlayers)
            {
                Player player;
                return mPlayers.TryGetValue(uid, out player) ? player : null;
            }
        }

        /// <summary>A new player with a starting town, under the next uid.</summary>
        private Player New()
        {
            long uid = ++mLastUid;
            Player player = new Player { Uid = uid, Token = Guid.NewGuid().ToString("N"), Town = mStartingTown.Build(uid) };
            mPlayers.Add(uid, player);
            Server.Log("new player " + uid);
            return player;
        }
    }
}
