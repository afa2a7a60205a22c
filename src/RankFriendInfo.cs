/*
 * Builds a friend leaderboard from the friend list plus the local player, ranked by medal count
 * from high to low. Rows subscribe to friend and profile events, so a picture or heart-received
 * flag that changes later still updates the row.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RankFriendInfo
{
    public List<RankFriendKid> mRankList = new List<RankFriendKid>();
    public RankFriendKid mMyRank;
    public bool mIsLoad = false;
    public void LoadRankFriend()
    {
        // Friends are added first and the player last, and this order settles ties between equal
        // medal counts.
        foreach (Friend friend in GameApp.FriendSystem.mFriends.Values)
        {
            mRankList.Add(LoadRankFriendKid(friend));
        }
        mMyRank = LoadRankFriendKidOfMe();
        mRankList.Add(mMyRank);
        Rank();
        mIsLoad = true;
    }

    private RankFriendKid LoadRankFriendKid(Friend friend)
    {
        RankFriendKid kid = new RankFriendKid();
        kid.mFBId = friend.mFBid;
        // On the Android_Tencent_China channel the FB id is still copied, but the name and picture
        // are left unset.
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
        }
        else
        {
            kid.mFace = friend.mPlayer.mFBPicture;
            // The handler keeps a reference to the row, so a later picture load updates mFace and
            // calls mActionLoadPicture if it is set.
            friend.mPlayer.mLoadPictureDone += delegate()
            {
                kid.mFace = friend.mPlayer.mFBPicture;
                if (kid.mActionLoadPicture != null)
                {
                    kid.mActionLoadPicture();
                }
            };
            kid.mName = friend.mPlayer.mFBName;
        }
        kid.mIsGet = friend.mIsReceiveHeart;
        friend.mActionReceiveHeart += delegate()
        {
            kid.mIsGet = friend.mIsReceiveHeart;
        };
        kid.mIsGive = friend.mIsSendHeart;
        kid.mLevel = friend.mLevel;
        kid.mMedal = friend.mMedal;
        kid.mPlayerName = friend.mPlayerName;
        kid.mPlayerId = friend.mPlayerId;
        return kid;
    }

    private RankFriendKid LoadRankFriendKidOfMe()
    {
        Town town = GameApp.GameWorld.PlayerTown;
        RankFriendKid kid = new RankFriendKid();
        if (CommonSettings.ServerType == EChannelType.Android_Tencent_China)
        {
        }
        else
        {
            kid.mFBId = FBController.mMe.mFBId;
            kid.mName = FBController.mMe.mFBName;
            kid.mFace = FBController.mMe.mFBPicture; //default face
            FBController.mMe.mLoadPictureDone += delegate()
            {
                kid.mFace = FBController.mMe.mFBPicture;
                if (kid.mActionLoadPicture != null)
                {
                    kid.mActionLoadPicture();
                }
            };
        }
        // The player's own row starts with both heart flags false.
        kid.mIsGet = false;
        kid.mIsGive = false;
        kid.mLevel = town.PlayerLevel;
        kid.mMedal = town.Medal;
        kid.mPlayerName = town.NickName;
        kid.mPlayerId = town.PlayerId;
        return kid;
    }

    /// <summary>
    /// 排序方法
    /// </summary>
    private void Rank()
    {
        // Medal values are sorted high to low. For each position i, the first remaining row with
        // that medal count gets rank i + 1 and is removed from the old list. E.g. medals 5, 9, 5
        // sort to 9, 5, 5, so in list order the rows get ranks 2, 1, 3.
        int[] rankNum = new int[mRankList.Count];
        for (int i = 0; i < mRankList.Count; i++)
        {
            RankFriendKid kid = mRankList[i];
            rankNum[i] = kid.mMedal;
        }
        Sort(rankNum);
        List<RankFriendKid> ranklist = new List<RankFriendKid>();
        for (int i = 0; i < rankNum.Length; i++)
        {
            int key = rankNum[i];
            foreach (RankFriendKid kid in mRankList)
            {
                if (kid.mMedal == key)
                {
                    kid.mRank = i + 1;
                    ranklist.Add(kid);
                    mRankList.Remove(kid);
                    break;
                }
            }
        }
        mRankList = ranklist;
    }

    /// <summary>
    /// 冒泡，降序
    /// </summary>
    /// <param name="arr"></param>
    public void Sort(int[] arr)
    {
        // In-place bubble sort, descending, that stops early after a pass with no swaps.
        int i, j, t;
        bool sorted = false;
        for (j = 1; j < arr.Length && !sorted; j++)
        {
            sorted = true;
            for (i = 0; i < arr.Length - j; i++)
            {
                if (arr[i] < arr[i + 1])
                {
                    sorted = false;
                    t = arr[i];
                    arr[i] = arr[i + 1];
                    arr[i + 1] = t;

                }
            }
        }
    }
}

public class RankFriendKid
{
    public string mFBId;
    public int mRank;
    public int mPlayerId;
    public int mLevel;
    public int mMedal;
    public string mName;
    public string mPlayerName;
    public Texture2D mFace;
    public bool mIsGet;
    public bool mIsGive;
    public System.Action mActionLoadPicture;
    public string mFrdID;
    public bool attacked;
}
