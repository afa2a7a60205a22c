/*
 * Keeps the friend list and the daily heart exchange. GetFriends sends the platform friend ids to
 * the server, or defers the query until the town loads. OnGetFriends builds Friend entries keyed
 * by that id and grouped by progress level in mLevelDic, then asks which friends have a heart
 * waiting; OnGetCanReceiveHeart handles the answer. Sending is allowed once per 24 hours per
 * friend, judged from the times in SendTime. Receiving clears the friend's flag and adds a heart
 * to the town.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SprotoType;
using Sproto;
using System.Linq;

public class FriendSystem : KernelSystem
{
    public Dictionary<string, Friend> mFriends = new Dictionary<string, Friend>();
    public Dictionary<int, List<Friend>> mLevelDic = new Dictionary<int, List<Friend>>();
    public int UpdateTime;
    private Dictionary<string, int> SendTime = new Dictionary<string, int>();
    private bool CallOnce = true;
    public bool AskAfterTown;

    public FriendSystem()
    {
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    public void GetFriends()
    {
        List<string> friendList = new List<string>();
        // Only the default channel fills the list, from FBController's friends. The Tencent and
        // Kakao branches add no ids, so no query is sent for them.
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
        }
        else if(CommonSettings.IsKakaoChannel)
        {
        }
        else
        {
            foreach (FBPlayer player in FBController.mFriends.Values)
            {
                friendList.Add(player.mFBId);
            }
        }
        Debug.Log("friendList " + friendList.Count);
        // The answer ranks the player's own town among the friends: at a login, before the town is
        // loaded, the town load asks (GameWorld.OnSC_LoadTown).
        AskAfterTown = friendList.Count > 0 && GameApp.GameWorld.PlayerTown == null;
        if (friendList.Count > 0 && !AskAfterTown)
        {
            GameApp.SendToServer(new SprotoType.QueryFrdFriend.request
            {
                friends = friendList
            }, Protocol.QueryFrdFriend.Tag);
        }
            
    }

    public void OnGetFriends(SprotoTypeBase body)
    {
        Debug.Log("OnGetFriends begin");
        if (body == null)
        {
            Debug.LogError("Get Friends is null.");
            return;
        }
        if (!(body is SprotoType.QueryFrdFriend.response))
        {
            Debug.LogError("Get friends is not QueryFbFriend type.");
            return;
        }
        SprotoType.QueryFrdFriend.response response = (SprotoType.QueryFrdFriend.response)body;
        if (response.friends != null)
        {
            foreach (SprotoType.stat.Friend item in response.friends)
            {
                int medal = (int)item.medal;
                string name = item.name;
                string FBId = item.id;
                int playerId = (int)item.uid;
                int level = (int)item.level;
                int LevelTemplateId = 0;
                // The pve field reads "chapter,progress". Null or empty maps to LevelDic[1][1].
                // With progress, the friend is placed one level past it, e.g. "3,2" gives
                // LevelDic[3][2].NextLevel(); with only a chapter, its first level. A failed
                // TryParse sets curLevel to 0, and a missing key in LevelDic throws.
                if (item.pve == null)
                {
                    item.pve = string.Empty;
                    LevelTemplateId = LevelTemplate.LevelDic[1][1].TemplateID;
                }
                else if (item.pve.Length != 0)
                {
                    string[] idLevel = item.pve.Split(',');//cur lvl, level progress
                    int curLvl = int.Parse(idLevel[0]);
                    int curLevel = 1;
                    if (idLevel.Length >= 2)
                    {
                        int.TryParse(idLevel[1], out curLevel);
                        LevelTemplateId = LevelTemplate.LevelDic[curLvl][curLevel].NextLevel().TemplateID;
                    }
                    else
                    {
                        LevelTemplateId = LevelTemplate.LevelDic[curLvl][1].TemplateID;
                    }
                }
                else
                {
                    LevelTemplateId = LevelTemplate.LevelDic[1][1].TemplateID;
                }

                Friend friend = new Friend();
                friend.mFBid = FBId;
                friend.mPlayerId = playerId;
                // mPlayer stays null when the id is not among FBController's friends.
                FBController.mFriends.TryGetValue(FBId, out friend.mPlayer);
                friend.mPlayerName = name;
                friend.mLevel = level;
                friend.mMedal = medal;
                friend.mLevelTemplateId = LevelTemplateId;
                friend.mIsReceiveHeart = false;
                friend.mLastTimeGetHeart = (int)item.last_present_ts;
                friend.attacked = item.attack_status == 1;
                // On a repeated id, mFriends keeps the earlier object, but the new one is still
                // added to mLevelDic and its send time replaces the old one.
                if (!mFriends.ContainsKey(FBId))
                {
                    mFriends.Add(FBId, friend);
                }
                else
                {
                    Debug.Log("friend contain key " + FBId);
                }
                if (!SendTime.ContainsKey(FBId))
                {
                    SendTime.Add(FBId, (int)item.last_present_ts);
                }
                else
                {
                    SendTime[FBId] = (int)item.last_present_ts;
                }
                if (!mLevelDic.ContainsKey(friend.mLevelTemplateId))
                {
                    mLevelDic.Add(friend.mLevelTemplateId, new List<Friend>());
                }
                // This runs after SendTime is updated and the id is in mFriends, which IsCanSend's
                // log line indexes.
                friend.mIsSendHeart = IsCanSend(FBId);
                mLevelDic[friend.mLevelTemplateId].Add(friend);
            }

        }
        // Outside the Kakao channel, the friend ranking is reloaded, and its holder is created on
        // first use.
        if (!CommonSettings.IsKakaoChannel)
        {
            if (GameApp.RankSystem.mRankFriendInfo == null)
            {
                GameApp.RankSystem.mRankFriendInfo = new RankFriendInfo();
            }
            GameApp.RankSystem.mRankFriendInfo.LoadRankFriend();
        }

        GetCanReceiveHeart();
        // The PVE level manager is told only after the first friend response.
        if (CallOnce)
        {
            GameApp.GuildSystem.PveLevelManager.InitFriendsInfo = true;
            CallOnce = false;
        }
        Debug.Log("OnGetFriends end " + mFriends.Count);    
    }

    public void GetCanReceiveHeart()
    {
        SprotoType.QueryFrdPresent.request request = new SprotoType.QueryFrdPresent.request();
        GameApp.SendToServer(request, Protocol.QueryFrdPresent.Tag);
    }

    public void OnGetCanReceiveHeart(SprotoTypeBase body)
    {
        Debug.Log("OnGetCanReceiveHeart");
        if (body == null)
            return;
        var response = (SprotoType.QueryFrdPresent.response)body;
        Debug.Log("OnGetCanReceiveHeart 1");
        if (response.HasFriends)
        {
            Debug.Log("OnGetCanReceiveHeart " + response.friends.Count);
            foreach (string id in response.friends)
            {
                // Ids not in mFriends are logged and skipped. For a known friend, the callback
                // lets listeners react at once.
                if (mFriends.ContainsKey(id))
                {
                    Debug.Log("ContainsKey " + id);
                    mFriends[id].mIsReceiveHeart = true;
                    if (mFriends[id].mActionReceiveHeart != null)
                    {
                        mFriends[id].mActionReceiveHeart();
                    }
                }
                else
                {
                    Debug.Log("not contains key");
                }
            }
        }
        Debug.Log("OnGetCanReceiveHeart end");
    }

    public  void GetHeart(string friendFBId)
    {
        // The flag is cleared before the heart is added, so a second call for the same friend does
        // nothing until the server marks it again.
        if (mFriends.ContainsKey(friendFBId) && mFriends[friendFBId].mIsReceiveHeart)
        {
            mFriends[friendFBId].mIsReceiveHeart = false;
            GameApp.GameWorld.PlayerTown.AddHeart(1, true, true);
            SprotoType.ConfirmFrdPresent.request request = new SprotoType.ConfirmFrdPresent.request
            {
                sender_id = friendFBId
            };
            GameApp.SendToServer(request, Protocol.ConfirmFrdPresent.Tag);
        }
    }

    public  void GiveHeart(string friendFBId)
    {
        // The id must be in mFriends; an unknown id throws before anything is sent.
        mFriends[friendFBId].mIsSendHeart = false;
        GameApp.SendToServer(new SprotoType.FriendPresent.request
        {
            recv_frd = friendFBId
        }, Protocol.FriendPresent.Tag);
        // The local game time is stored as the send time, and IsCanSend measures the 24 hours from
        // it.
        if (!SendTime.ContainsKey(friendFBId))
        {
            SendTime.Add(friendFBId, GameApp.GameSystemTime);
        }
        else
        {
            SendTime[friendFBId] = GameApp.GameSystemTime;
        }
        SaveSendInfoes();
    }


    public void OnSC_GiveFriendHeart(MSerialize body)
    {
        if (body == null)
            return;
        CS_GiveFriendHeart response = (CS_GiveFriendHeart)body;
        string friendFBId = response.SenderFB;
        if (friendFBId == null || !mFriends.ContainsKey(friendFBId))
            return;
        mFriends[friendFBId].mIsReceiveHeart = true;
        if (mFriends[friendFBId].mActionReceiveHeart != null)
            mFriends[friendFBId].mActionReceiveHeart();
    }

    bool IsCanSend(string friendId)
    {
        Debug.Log(SendTime.ContainsKey(friendId) + "friendId" + friendId);
        // Unknown ids cannot send, and a stored time of 0 means never sent. Example: a heart sent
        // at 1000 can be sent again from 87400, when the gap reaches 86400.
        if (SendTime.ContainsKey(friendId))
        {
            Debug.Log("SendTime[friendId]" + SendTime[friendId] + "mFriends[friendId].mLastTimeGetHeart + 86400" + mFriends[friendId].mLastTimeGetHeart);
            if (SendTime[friendId] == 0)
                return true;
            if (GameApp.GameSystemTime - SendTime[friendId] >= 24 * 3600)
                return true;
        }
        return false;
    }

    void InitSendInfoes(string sendInfo)
    {
        // An empty string keeps the current map. Otherwise the map is replaced by
        // "id,time;id,time" entries, and a repeated id or malformed entry throws.
        if (sendInfo.Length == 0)
            return;
        SendTime.Clear();
        string[] perFriendInfoes = sendInfo.Split(';');
        foreach (string perFriend in perFriendInfoes)
        {
            string[] temp = perFriend.Split(',');
            SendTime.Add(temp[0], int.Parse(temp[1]));
        }
    }

    void SaveSendInfoes()
    {
    }

    public void GeInviteFriend()
    {
        GameApp.SendToServer(null, Protocol.QueryInviteList.Tag);
    }

    public Friend GetFriend(int playerID)
    {
        
        // Scans linearly by server player id, and returns null with an error log when nothing
        // matches.
        foreach (Friend item in mFriends.Values)
        {
            if (item.mPlayerId == playerID)
            {
                return item;
            }
        }
        Debug.LogError("no match friend  id: " + playerID);
        return null;
    }
    
    public void OnQueryInviteList(SprotoTypeBase message)
    {
        // Replies of another type, or with no friends, end here without change.
        var response = message as SprotoType.QueryInviteList.response;
        if (response == null)
        {
            return;
        }
        if (!response.HasFriends)
        {
            Debug.Log("no invite friends");
            return;
        }
        

    }

    public void AttackFriend(int playerID)
    {
        foreach (Friend item in mFriends.Values)
        {
            if (item.mPlayerId == playerID)
            {
                item.attacked = true;
                break;
            }
        }
        // The daily attack count rises even when no friend has this id.
        GameApp.GameWorld.PlayerTown.DailyAttackCount++;
    }

}
