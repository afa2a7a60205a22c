/*
 * Plain data holders: building groups, positioned buildings, and Friend, which FriendSystem fills
 * from the server's friend list and updates as hearts move.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BuildingClass
{
    public List<int> bids;
    public EBuildingType type;
    public int level;
}

public class BuildingProfile
{
    public int x;
    public int y;
    public int bid;
    public int level;
}

public class Friend
{
    public string mFBid = null;

    public int mMedal = 0;

    public bool attacked = false;

    public FBPlayer mPlayer = null;

    public int mLevelTemplateId = 0;

    /// <summary>
    /// Set from FriendSystem.IsCanSend, and cleared when a heart is given.
    /// </summary>
    public bool mIsSendHeart = false;

    public bool mIsReceiveHeart = false;

    public Action mActionReceiveHeart = null;

    public int mPlayerId = 0;

    public string mPlayerName = "";

    public int mLevel = 0;

    public int mLastTimeGetHeart = 0;
}
