/*
 * Runs a second challenge mode with the same flow as the castle challenge. The server notify sets
 * the window and progress. Challenge sends one start request and deducts the current stage's cost
 * from the local town at once. The start response builds the enemy town and fires the stored
 * callback. UpdateLevel grants one template reward per newly gained star, with no extra third-star
 * bonus, and advances stages. IsLocked and IsEnoughCost both read the template for mCurrentLevel,
 * so their answers change when the stage advances.
 */
using System;
using System.Text;

public class ChallengeJim
{
	int mEndTime;
    public NpcReward mReward = new NpcReward();
    public int mCurrentStar;
    public int mCurrentLevel;
    public int mMaxLevel;

	/// <summary>
	/// Refreshes mIsOpen as a side effect. A negative value means the challenge window has closed.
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

    public void OnStartJimChallenge(Sproto.SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }
        SprotoType.JimNotify.request _request = (SprotoType.JimNotify.request)msg;
        mEndTime = (int)_request.end_time;
        mCurrentStar = (int)_request.star;
        mCurrentLevel = (int)_request.level;
        mMaxLevel = (int)_request.max_level;
        mIsOpen = ((mEndTime - GameApp.GameSystemTime) > 0) ? true : false;
    }

    System.Action<bool> mActionChallenge;
    /// <summary>
    /// The cost comes off the local town right after sending, without waiting for the response. It
    /// uses the template of mCurrentLevel at call time.
    /// </summary>
    public void Challenge(System.Action<bool> action)
    {
        mActionChallenge = action;
        var _request = new SprotoType.StartJim.request();
        GameApp.SendToServer(_request, Protocol.StartJim.Tag);
        ReductCost();
    }

    public void OnSC_CHALLENGE(Sproto.SprotoTypeBase msg)
    {
        if (msg == null)
        {
            return;
        }
        // The response's town profile is changed in place before loading, so the template's style
        // and name override what the server sent.
        var _response = (SprotoType.StartJim.response)msg;
        Town _town = new Town();

        JimTreasureTemplate _template = JimTreasureTemplate.GetTemplate(mCurrentLevel);

        _response.town.profile.castle_style = _template.CastleStyle;
        string name = Localization.Get(_template.CastleName);
        StringBuilder builder = new StringBuilder();
        // The localized template name is a format string whose only argument is the server's town
        // name.
        _response.town.profile.name = builder.AppendFormat(name, _response.town.profile.name).ToString();
        _town.LoadTownInfo(_response.town);

        GameApp.GameWorld.mEnemyTown = _town;
        if (mActionChallenge != null)
        {
            mActionChallenge(true);
            mActionChallenge = null;
        }
    }

    public void SendEndChallenge(int star)
    {
        var request = new SprotoType.EndJim.request
        {
            star = star,
            checksum = GameApp.GameWorld.PlayerTown.GenResourceCheckSum(),
            op_id = GameWorld.NetOpId
        };

        GameApp.SendToServer(request, Protocol.EndJim.Tag);
    }

    /// <summary>
    /// Locked while the palace level is below the current stage's required level. Reaching a new
    /// stage can lock the mode again.
    /// </summary>
    public bool IsLocked()
    {
        JimTreasureTemplate _template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        if (GameApp.GameWorld.PlayerTown.PalaceLevel < _template.PalaceLevel)
        {
            return true;
        }

        return false;
    }

    public bool IsEnoughCost()
    {
        JimTreasureTemplate _template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        // The check and the later deduction in ReductCost use the same template. They only agree
        // if mCurrentLevel has not changed in between.
        return GameApp.GameWorld.PlayerTown.IsEnoughCurrency(_template.GetCost());
    }

    public void ReductCost()
    {
        JimTreasureTemplate _template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        GameApp.GameWorld.PlayerTown.ReductResources(_template.GetCost());
    }

    /// <summary>
    /// Each star from beforeStar+1 up to nowStar adds its own template reward. Example: 0 to 2 adds
    /// GetReward(1) and GetReward(2). mReward is cleared even when nothing is gained.
    /// </summary>
    void SetReward(int nowStar, int beforeStar)
    {
        mReward.Clear();
        if (nowStar <= beforeStar)
        {
            return;
        }

        var _template = JimTreasureTemplate.GetTemplate(mCurrentLevel);
        for (int i = beforeStar; i < nowStar; i++)
        {
            mReward.AddReward(_template.GetReward(i + 1));

        }
    }

    public void OnEnterChallengeJim()
    {
        GameApp.GameGui.OpenUI(EUiPanel.ActivityCastleIntrude2);
    }

    /// <summary>
    /// Unlike the castle challenge, this adds no task point or record action. Rewards and progress
    /// change only when star exceeds mCurrentStar.
    /// </summary>
    public void UpdateLevel(int star)
    {
        SetReward(star, mCurrentStar);
        if (star > mCurrentStar)
        {
              GameApp.GameWorld.PlayerTown.AddNpcResource(mReward,"castle_challenge_jim");
              // Three stars advances the stage and resets the stars. Past mMaxLevel it clamps to
              // the last stage with three stars.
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
    }
}
