/*
 * Tracks the player's progress in a staged castle challenge. The server notify sets the time
 * window, stage and star count. Challenge sends two start requests and keeps a callback. The start
 * response builds the enemy Town and calls that callback once. After a battle, UpdateLevel uses
 * SetReward to turn newly earned stars into rewards, grants them, and moves to the next stage at
 * three stars, capped at mMaxLevel. SendEndChallenge reports the stars together with a resource
 * checksum.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class CastleIntrude
{
	int mEndTime;
	public NpcReward mReward = new NpcReward();
	/// <summary>
	/// Bonus added by SetReward only when the third star is earned. It is replaced on every start
	/// response, and is empty if that response has no gifts.
	/// </summary>
	public NpcReward mStoneReward = new NpcReward();
	public int mCurrentStar;
	public int mCurrentLevel;
	public int mMaxLevel;

	/// <summary>
	/// Reading this also refreshes mIsOpen, so mIsOpen is only current after this getter or a
	/// notify has run. A negative value means the window has passed.
	/// </summary>
	public float mTimeLeft
	{
		get
		{
			var left = mEndTime - GameApp.GameSystemTime;
			mIsOpen = left > 0 ? true : false;

			return left;
		}
	}

	public bool mIsOpen;

	public void OnSC_STARTCHALLENGE(Sproto.SprotoTypeBase msg)
	{
		if (msg == null)
		{
			return;
		}
		var _request = (SprotoType.ChallengeNotify.request)msg;

		mEndTime = (int)_request.end_time;
		mCurrentStar = (int)_request.star;
		mCurrentLevel = (int)_request.level;
		mMaxLevel = (int)_request.max_level;
        mIsOpen = ((mEndTime - GameApp.GameSystemTime) > 0) ? true : false;
	}

    /// <summary>
    /// Set by Challenge and cleared once OnSC_CHALLENGE invokes it, so each start fires it at most
    /// once. A second Challenge before the response replaces the first callback.
    /// </summary>
    System.Action<bool> mActionChallenge;
	public void Challenge(System.Action<bool> action)
	{
        mActionChallenge = action;
		CS_CHALLENGE _msg = new CS_CHALLENGE();
		GameApp.SendServerXtable(_msg, ECaslteProtoID.PT_CS_CHALLENGE);

        SprotoType.StartChallenge.request _request = new SprotoType.StartChallenge.request();
        GameApp.SendToServer(_request, Protocol.StartChallenge.Tag);
	}

    public void OnSC_CHALLENGE(Sproto.SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }
        var _response = (SprotoType.StartChallenge.response)msg;

        if (_response.HasGifts)
        {
            mStoneReward = new NpcReward(_response.gifts,false);
        }
        else
        {
            mStoneReward = new NpcReward();
        }
        Town _town = new Town();
  
        // The current stage's template supplies the castle style and a localized format string for
        // the displayed name.
        ExpeditionaryRewardTemplate _template = ExpeditionaryRewardTemplate.GetTemplate(mCurrentLevel);
        
        _response.town.profile.castle_style = _template.CastleStyle;
        string name = Localization.Get(_template.CastleName);
        StringBuilder builder = new StringBuilder();
        // The server's town name is the only format argument given to the localized template
        // string.
        _response.town.profile.name = builder.AppendFormat(name, _response.town.profile.name).ToString();
        _town.LoadTownInfo(_response.town);
        // The enemy town is assigned before the callback fires, so the callback already sees the
        // new town.
        GameApp.GameWorld.mEnemyTown = _town;
        if (mActionChallenge != null)
        {
            mActionChallenge(true);
            mActionChallenge = null;
        }
    }
    public void SendEndChallenge(int star)
    {
        var request = new SprotoType.EndChallenge.request
        {
            star = star,
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            op_id = GameWorld.NetOpId
        };

        GameApp.SendToServer(request, Protocol.EndChallenge.Tag);
    }

	/// <summary>
	/// Rebuilds mReward with one template reward per newly gained star. Example: beforeStar 1 and
	/// nowStar 3 loop over i=1,2, adding GetReward(2) and GetReward(3); at i==2 mStoneReward is
	/// also added. If no star is gained, mReward is still cleared.
	/// </summary>
	void SetReward(int nowStar, int beforeStar)
	{
		mReward.Clear();
		if (nowStar <= beforeStar)
		{
			return;
		}

		var _template = ExpeditionaryRewardTemplate.GetTemplate(mCurrentLevel);
		for (int i = beforeStar; i < nowStar; i++)
		{
			mReward.AddReward(_template.GetReward(i + 1));
			if (i == 2)
			{
				mReward.AddReward(mStoneReward);
			}
		}
	}

	public void OnEnterCastleIntrude()
	{
		GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude);
	}

	/// <summary>
	/// The task point is added on every call. The record, the rewards and the progress change only
	/// when star beats the stored star count. SetReward runs first because it reads mCurrentStar
	/// and mCurrentLevel before they move.
	/// </summary>
	public void UpdateLevel(int star)
	{
        GameApp.TaskSystem.AddPoint(ETaskType.PlaySPVE, star, 1);
		SetReward(star, mCurrentStar);
		if (star > mCurrentStar)
		{
			GameApp.GameWorld.AddRecordAction(ERecordAction.BEHAVIOUR_CASTLECHALLENGE, new int[2] { mCurrentLevel, star});
			GameApp.GameWorld.PlayerTown.AddNpcResource(mReward,"castle_challenge");
			// Three stars clears the stage: the level advances with zero stars. Past mMaxLevel it
			// clamps back to the last stage with three stars, so the final stage stays shown as
			// complete.
			if (star == 3)
			{
				mCurrentLevel++;
				mCurrentStar = 0;
				if (mCurrentLevel > mMaxLevel)
				{
					mCurrentLevel = mMaxLevel;
					mCurrentStar = 3;
 				}
			}
			else
			{
				mCurrentStar = star;
			}
		}
		var _kv = new Dictionary<string, string>();
		_kv.Add("PalaceLevel", GameApp.GameWorld.PlayerTown.PalaceLevel.ToString("00"));
		_kv.Add("Star", mCurrentStar.ToString());
		_kv.Add("StageID", (mCurrentLevel -1).ToString("00"));
	}
}
