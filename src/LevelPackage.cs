/*
 * Manages a purchase offer tied to the player's level. Load copies the server status. Init, run
 * after Load, drops a Link-type offer and then keeps a still-valid offer or creates one for the
 * current level. LevelUp creates a new offer when none is valid and opens the FirstPay panel for
 * it unless that panel is already open. CreateNewLevelPackage reports the chosen template to the
 * server and sets the id, time window and template together.
 */
using UnityEngine;

public class LevelPackage
{
	int mVpId;
	int mStartTime;
	int mEndTime;
    bool mValid;
    bool mOpen;
    PayTemplate mPayTemplate;

    int playerLv
    {
        get
        {
            return GameApp.GameWorld.PlayerTown.PlayerLevel;
        }
    }

	/// <summary>
	/// Needs the feature open, the offer valid and its end time still ahead. Expiry alone makes
	/// this false without touching mValid.
	/// </summary>
	public bool IsPackageValid
	{
        get
        {
            return mOpen && mValid && mEndTime > GameApp.GameSystemTime;
        }
	}

    public void SetInValid()
    {
        mValid = false;
    }

	public int TimeLeft
	{
		get
		{
            return mEndTime - GameApp.GameSystemTime;
		}
	}

    public PayTemplate PayTemplate
    {
        get
        {
            return mPayTemplate;
        }
    }

    public void Load(SprotoType.town.Personal info)
    {
        mOpen = (info.pay_vp_status == 0)? false : true;
        mVpId = (int)info.pay_vp_level_id;
        mStartTime = (int)info.pay_vp_level_start;
        mEndTime = (int)info.pay_vp_level_end;
        mValid = (info.pay_vp_level_vaild == 1) ? true : false;
    }

    public void Init()
    {
        if (!mOpen)
        {
            Debug.Log("LevelPackage is Closed");
            return;
        }

        // A saved offer whose template has the Link product type is invalidated, so a fresh offer
        // can be picked below.
        if (mValid)
        {
            PayTemplate _template = PayTemplate.GetTemplate(mVpId);
            if (_template != null && _template.ProductType == (int)EProductType.Link)
            {
                mValid = false;
            }
        }

        if (!IsPackageValid)
        {
            PayTemplate _template = GetPayTemplate(playerLv);
            // A template id equal to the stored one means this level's offer was already shown, so
            // nothing new is created.
            if (_template == null || _template.TemplateID == mVpId)
            {
                if(_template != null)
					Debug.Log("LevelPackage is showed Already");
                return;
            }
            CreateNewLevelPackage(_template);
        }
        else
        {
            mPayTemplate = PayTemplate.GetTemplate(mVpId);
        }
    }

    public void LevelUp()
    {
        if (!mOpen)
        {
            return;
        }
        if (IsPackageValid)
        {
            return;
        }

        PayTemplate _template = GetPayTemplate(playerLv);
        if (_template == null)
        {
            return;
        }

        CreateNewLevelPackage(_template);

        if (GameApp.GameGui.IsOpenUi(EUiPanel.FirstPay))
        {
            return;
        }

        XTable _table = new XTable();
        // This reads the property, which now holds the template set by CreateNewLevelPackage.
        _table["pay"] = PayTemplate;
        _table["type"] = (int)EDialyFirstPayNewType.LevelUp;
        GameApp.GameGui.OpenUI(EUiPanel.FirstPay, _table);
    }

    void CreateNewLevelPackage(PayTemplate payTemplate)
    {
        GameApp.SendToServer(new SprotoType.RefeshVp.request
        {
            pay_tid = (int)payTemplate.TemplateID,
            pay_vp_type = 2,
        }, Protocol.RefeshVp.Tag);

        mVpId = payTemplate.TemplateID;
        mStartTime = GameApp.GameSystemTime;
        // The offer lasts VPLifeTime seconds from now, measured on the game clock.
        mEndTime = payTemplate.VPLifeTime + mStartTime;
        mValid = true;
        mPayTemplate = payTemplate;
    }

	/// <summary>
	/// Returns the first template of product type 5 whose trigger level equals lv exactly and whose
	/// purchase type matches the server type. It returns null if none matches, so most levels may
	/// yield no offer.
	/// </summary>
	PayTemplate GetPayTemplate(int lv)
	{
        foreach (PayTemplate item in PayTemplate.msTemplates.Values)
		{
            if (item.ProductType == 5 && item.TriggerLv == lv &&
				item.PurchaseType == (int)CommonSettings.ServerType)
			{
				return item;
			}
		}
		return null;
	}
}
