// The game server stand-in: Facebook friends and their hearts. A player's Facebook id is the one it binds
// (FriendBind 11, answered with the client's success code 2; Bind 21) or logs in with. QueryFrdFriend (313) answers,
// of the Facebook ids the client names as its friends, those of the stored players, with when the player last gave
// each a heart; FriendPresent (317) gives a friend a heart, QueryFrdPresent (315) names the friends whose hearts
// wait for the player and ConfirmFrdPresent (316) takes one (the heart is the client's to add).
using System.Collections.Generic;
using SprotoType;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Facebook id of each player who bound one.</summary>
        private readonly Dictionary<long, string> mFacebookIds = new Dictionary<long, string>();

        /// <summary>Hearts: giver's and receiver's Facebook ids, when given, and whether the receiver took it.</summary>
        private readonly List<(string From, string To, long When, bool Taken)> mHearts = new List<(string, string, long, bool)>();

        /// <summary>Links the Facebook id to the player, unless the account is bound to another player (whose Bind refused it).</summary>
        private void BindFacebook(long uid, string id)
        {
            long bound = mPlayers.Bound(1, id);
            if (string.IsNullOrEmpty(id) || bound != 0 && bound != uid)
                return;
            lock (mFacebookIds)
                mFacebookIds[uid] = id;
        }

        private string FacebookId(long uid)
        {
            string id;
            lock (mFacebookIds)
                return mFacebookIds.TryGetValue(uid, out id) ? id : null;
        }

        private QueryFrdFriend.response Friends(Player player, QueryFrdFriend.request request)
        {
            string me = FacebookId(player.Uid);
            List<stat.Friend> friends = new List<stat.Friend>();
            foreach (Player other in mPlayers.All())
            {
                string id = FacebookId(other.Uid);
                if (other == player || id == null || request.friends == null || !request.friends.Contains(id))
                    continue;
                long given = 0;
                lock (mHearts)
                {
                    foreach (var heart in mHearts)
                    {
                        if (heart.From == me && heart.To == id && heart.When > given)
                            given = heart.When;
                    }
                }
                town.TownProfile profile = other.Town.profile;
                friends.Add(new stat.Friend { id = id, name = profile.name ?? "", uid = other.Uid, medal = profile.medal,
                    level = profile.level, pve = Progress(other.Town.personal.pve), last_present_ts = given, attack_status = 0 });
            }
            return new QueryFrdFriend.response { friends = friends };
        }

        /// <summary>The level map's progress a friend's entry hands: of the town's kept pve (EndPve, RefeshPve), its first part,
        /// the last level reached ("chapter,level").</summary>
        private static string Progress(string pve)
        {
            return (pve ?? "").Split('+')[0];
        }

        private void GiveHeart(Player player, string to)
        {
            string me = FacebookId(player.Uid);
            if (me != null && !string.IsNullOrEmpty(to))
                lock (mHearts)
                    mHearts.Add((me, to, Now, false));
        }

        /// <summary>The Facebook ids of the friends whose hearts wait for the player.</summary>
        private List<string> HeartsWaiting(Player player)
        {
            string me = FacebookId(player.Uid);
            List<string> from = new List<string>();
            lock (mHearts)
            {
                foreach (var heart in mHearts)
                {
                    if (heart.To == me && !heart.Taken && !from.Contains(heart.From))
                        from.Add(heart.From);
                }
            }
            return from;
        }

        private void TakeHeart(Player player, string from)
        {
            string me = FacebookId(player.Uid);
            lock (mHearts)
            {
                int i = mHearts.FindIndex(heart => heart.From == from && heart.To == me && !heart.Taken);
                if (i >= 0)
                    mHearts[i] = (mHearts[i].From, mHearts[i].To, mHearts[i].When, true);
            }
        }
    }
}
