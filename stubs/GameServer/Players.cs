// The game server stand-in: the players it knows, each with a token and a town kept in memory for as long as
// the server runs. A login is taken as given (no token check); an account the server does not know (after a
// restart, or a platform account) gets a new starting town.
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
            mKeeping = new TownKeeping(startingTown.Sheets);
        }

        /// <summary>Takes what a request of the player reports into the player's town (TownKeeping).</summary>
        public void Keep(long uid, int id, Sproto.SprotoTypeBase request)
        {
            mKeeping.Keep(Get(uid).Town, id, request);
        }

        /// <summary>A new guest account (Create).</summary>
        public Player Create()
        {
            lock (mPlayers)
                return Get(mLastUid + 1);
        }

        /// <summary>
        /// The player of a login: a guest (account type 0) logs in with its uid, any other account by its
        /// platform id.
        /// </summary>
        public Player Login(long accountType, string accountId)
        {
            lock (mPlayers)
            {
                long uid;
                if (accountType == 0 && long.TryParse(accountId, out uid))
                    return Get(uid);
                string key = accountType + ":" + accountId;
                if (!mAccounts.TryGetValue(key, out uid))
                {
                    uid = mLastUid + 1;
                    mAccounts.Add(key, uid);
                }
                return Get(uid);
            }
        }

        /// <summary>The player with this uid, made with a starting town if it is not known yet.</summary>
        public Player Get(long uid)
        {
            lock (mPlayers)
            {
                Player player;
                if (!mPlayers.TryGetValue(uid, out player))
                {
                    player = new Player { Uid = uid, Token = Guid.NewGuid().ToString("N"), Town = mStartingTown.Build(uid) };
                    mPlayers.Add(uid, player);
                    mLastUid = Math.Max(mLastUid, uid);
                    Server.Log("new player " + uid);
                }
                return player;
            }
        }
    }
}
