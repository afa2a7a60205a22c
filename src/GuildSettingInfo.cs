/*
 * Drives the guild create/edit form: Init wires every toggle, slider and button once, and
 * OpenGuildSetting then fills the form either with create defaults or from the player's current
 * guild. Banner choices are kept as four ids in mFlagIds, each toggle callback overwrites one slot
 * and OnFlagEffectChange redraws the banner preview from all four. On submit, PutInfoToGuild trims
 * and validates the inputs into a fresh Guild, which OnclickCreate sends as a new guild and
 * OnclickOk sends as a diff against the current guild. A separate country list picks CountryFlag,
 * and its confirm/cancel buttons write the result through the Guild panel's GuildSettingInfo and
 * close the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildSettingInfo : MonoBehaviour
{
    public UILabel              LabelCreatePrice;
    public UIButton             ButtonCreate;
    public UIButton             ButtonOK;
    public UIButton             CountryFlagButton;          //国微旗按钮
    public GameObject           CoutryListObj;              //国家列表
    public GameObject           WindowTwoButton;            //确认取消窗口
    public UIButton             ComfireButton;              //确认键
    public UIButton             CancelButton;               //取消按钮
    /// <summary>
    /// Country id that OnClickComfireButton applies as the guild's CountryFlag and shows on the
    /// Guild panel's flag sprite.
    /// </summary>
    public int                  FlagCountryNumber;          //国家ID
        
    public UIInput              LabelName;
    public UIInput              LabelDescription;
    public UIInput              LabelNotice;
    public UIInput              LabelContact;
                                
    public Transform            ObjInviteTypes;
    public UISlider             SliderInviteMedal;
    public UILabel              LabelInviteMedal;
                                
    /// <summary>
    /// Country id that PutInfoToGuild copies into the guild; it is loaded from the guild in edit
    /// mode and changed by the confirm and cancel buttons.
    /// </summary>
    public int                  CountryFlag;
    public UISprite             CountryFlagIcon;
    public GameObject           HideCountry;
                                
    public UIToggle             ToggleFlagIcon;
    public UIToggle             ToggleFlagBG;
    public UITable              TableFlagIcon;
    public UITable              TableFlagIconColor;
    public UITable              TableFlagBG;
    public UITable              TableFlagBGColor;
    public UISprite             SpriteFlagEffectBG;
    public UISprite             SpriteFlagEffectIcon;
                                
    /// <summary>
    /// True while the form is creating a guild, false while editing one; cancel on the country list
    /// reads it to choose between resetting and keeping the country.
    /// </summary>
    public bool                 mIsCreateGuild;

    /// <summary>
    /// Banner ids by slot: 0 background, 1 background colour, 2 icon, 3 icon colour; the choice
    /// callbacks and OnFlagEffectChange rely on this order.
    /// </summary>
    private int[]                       mFlagIds = new int[] { 1, 1, 9, 2 };
    /// <summary>
    /// Each map goes from a toggle's Id to its UIToggle and is filled once by Init; the Set*
    /// helpers walk these maps to switch toggles on and off.
    /// </summary>
    private Dictionary<int, UIToggle>   mFlagBGList = new Dictionary<int, UIToggle>();
    private Dictionary<int, UIToggle>   mFlagBGColorList = new Dictionary<int, UIToggle>();
    private Dictionary<int, UIToggle>   mFlagIconList = new Dictionary<int, UIToggle>();
    private Dictionary<int, UIToggle>   mFlagIconColorList = new Dictionary<int, UIToggle>();
    /// <summary>
    /// Invite type sent with the form; it changes through SetInviteType or a click on an invite
    /// toggle.
    /// </summary>
    private EGuildInviteType            mInviteType = EGuildInviteType.Open;
    private Dictionary<EGuildInviteType, UIToggle>  mInviteTypes = new Dictionary<EGuildInviteType, UIToggle>();


    /// <summary>
    /// Must run only once, before OpenGuildSetting: Dictionary.Add throws on a repeated key, so a
    /// second call, or two toggles with the same Id in one table, raises an exception.
    /// </summary>
    public void Init()
    {
        foreach (UIToggleEvent toggle in XUtility.GetComponentsInChildren<UIToggleEvent>(TableFlagBG.gameObject))
        {
            toggle.OnChoise = OnFlagBGChoise;
            mFlagBGList.Add(toggle.Id, toggle.Toggle);
        }

        foreach (UIToggleEvent toggle in XUtility.GetComponentsInChildren<UIToggleEvent>(TableFlagBGColor.gameObject))
        {
            toggle.OnChoise = OnFlagBGColorChoise;
            // The colour swatches show their own colour: each toggle's Id is also the
            // ColorTemplate id, so toggle 3 is tinted with template 3's colour.
            toggle.transform.FindChild("Background").GetComponent<UISprite>().color = ColorTemplate.GetTemplate(toggle.Id).Color;
            mFlagBGColorList.Add(toggle.Id, toggle.Toggle);
        }

        foreach (UIToggleEvent toggle in XUtility.GetComponentsInChildren<UIToggleEvent>(TableFlagIcon.gameObject))
        {
            toggle.OnChoise = OnFlagIconChoise;
            mFlagIconList.Add(toggle.Id, toggle.Toggle);
        }

        foreach (UIToggleEvent toggle in XUtility.GetComponentsInChildren<UIToggleEvent>(TableFlagIconColor.gameObject))
        {
            toggle.OnChoise = OnFlagIconColorChoise;
            toggle.transform.FindChild("Background").GetComponent<UISprite>().color = ColorTemplate.GetTemplate(toggle.Id).Color;
            mFlagIconColorList.Add(toggle.Id, toggle.Toggle);
        }

        foreach (UIToggleEvent toggle in XUtility.GetComponentsInChildren<UIToggleEvent>(ObjInviteTypes.gameObject))
        {
            toggle.OnChoise = OnInviteTypeChoise;
            // An invite toggle's Id is its EGuildInviteType value, so these ids must match the
            // enum.
            mInviteTypes.Add((EGuildInviteType)toggle.Id, toggle.Toggle);
        }

        // The label holds the medal threshold that PutInfoToGuild later parses, and the int cast
        // truncates it; with JoinMedalMax 500 and the slider at 0.333 the result is 166.5, shown
        // as 166.
        SliderInviteMedal.onChange.Add(new EventDelegate(delegate()
        {
            LabelInviteMedal.text = (int)(SliderInviteMedal.value * CommonSettings.GuildConfigs.JoinMedalMax) + "";
        }));

        ButtonCreate.onClick.Add(new EventDelegate(OnclickCreate));
        ButtonOK.onClick.Add(new EventDelegate(OnclickOk));

        CountryFlagButton.onClick.Add(new EventDelegate(OnclickCountryFlagButton));
        ComfireButton.onClick.Add(new EventDelegate(OnClickComfireButton));
        CancelButton.onClick.Add(new EventDelegate(OnClickCancelButton));

    }



    /// <summary>
    /// Switches the panel's Animation component back on each time the panel is hidden.
    /// </summary>
    void OnDisable()
    {
        gameObject.GetComponent<Animation>().enabled = true;
    }        
    #region modify attribute

    /// <summary>
    /// Activates the panel before filling it, then redraws the banner preview from mFlagIds after
    /// InitBaseInfo has set the toggles.
    /// </summary>
    public void OpenGuildSetting(bool isCreate)
    {
        gameObject.SetActive(true);
        mIsCreateGuild = isCreate;
        InitBaseInfo();
        OnFlagEffectChange();

        // Shows HideCountry only when the player town's CountryNumber is 156 and hides it
        // otherwise; the country button handlers repeat the same check.
        if (GameApp.GameWorld.PlayerTown.CountryNumber == 156)
        {
            HideCountry.SetActive(true);
        }
        else
        {
            HideCountry.SetActive(false);
        }
    }

    /// <summary>
    /// Create mode resets every input to defaults and unlocks all controls; edit mode copies the
    /// current guild in and unlocks editing only for King or Lord.
    /// </summary>
    private void InitBaseInfo()
    {
        // The name's input collider is on only while creating, so an existing guild's name cannot
        // be edited here.
        LabelName.GetComponent<Collider>().enabled = mIsCreateGuild;
        if (mIsCreateGuild)
        {
            // A new guild starts with a medal threshold of 0, so the label reads "0" and the
            // slider sits at 0.
            LabelInviteMedal.text = (0 * CommonSettings.GuildConfigs.JoinMedalMax) + "";
            SliderInviteMedal.value = 0 / (float)CommonSettings.GuildConfigs.JoinMedalMax;
            LabelCreatePrice.text = CommonSettings.GuildConfigs.CreatePalaceCrystal + "";
            SetInviteType(EGuildInviteType.Open);
            // Default banner choice for a new guild: background 1, background colour 3, icon 10,
            // icon colour 5.
            SetFlagBG(1); 
            SetFlagBGColor(3); 
            SetFlagIcon(10);
            SetFlagIconColor(5);

            LabelContact.value = string.Empty;
            LabelDescription.value = string.Empty;
            LabelNotice.value = string.Empty;
            LabelName.value = string.Empty;

            CountryFlagIcon.spriteName = "UN";

            ButtonCreate.gameObject.SetActive(true);
            ButtonOK.gameObject.SetActive(false);

            CountryFlagButton.GetComponent<Collider>().enabled = true;

            // Re-enables controls that an earlier read-only edit session may have switched off.
            foreach (UIToggleEvent toggle in ObjInviteTypes.GetComponentsInChildren<UIToggleEvent>(true))
            {
                toggle.GetComponent<Collider>().enabled = true;
            }

            foreach (BoxCollider col in SliderInviteMedal.GetComponentsInChildren<BoxCollider>(true))
            {
                col.enabled = true;
            }
        }
        else
        {
            // Edit mode reads MyGuild without a null check, so it must only be opened while the
            // player is in a guild.
            Guild guild = GameApp.GuildSystem.MyGuild;

            LabelInviteMedal.text = guild.GuildBase.MedalMin + "";
            // The slider position is the threshold as a fraction of JoinMedalMax; MedalMin 100
            // with a maximum of 500 gives 0.2.
            SliderInviteMedal.value = guild.GuildBase.MedalMin / (float)CommonSettings.GuildConfigs.JoinMedalMax;
            SetInviteType(guild.GuildBase.InviteType);
            SetFlagBG(guild.GuildBase.BannerArr[0]);
            SetFlagBGColor(guild.GuildBase.BannerArr[1]);
            SetFlagIcon(guild.GuildBase.BannerArr[2]);
            SetFlagIconColor(guild.GuildBase.BannerArr[3]);
            // mFlagIds takes the guild's banner ids, so the preview starts from the saved banner
            // and later choices change those slots.
            mFlagIds = guild.GuildBase.BannerArr;
            LabelContact.value = guild.ContactWay;
            LabelDescription.value = guild.GuildBase.Description;
            LabelNotice.value = guild.Notice;
            LabelName.value = guild.GuildBase.Name;

            CountryFlag = guild.GuildBase.CountryFlag;
            // The country sprite name comes from GameApp.GetCountryName for the guild's stored
            // country id.
            CountryFlagIcon.spriteName = GameApp.GetCountryName(CountryFlag);

            ButtonCreate.gameObject.SetActive(false);
            ButtonOK.gameObject.SetActive(true);

            // Only King and Lord may change settings; any other position sees the form with OK,
            // text inputs, country button, slider and invite toggles unclickable.
            EGuildPostionType postionType = guild.MyMemberInfo.PositionType;
            if (postionType == EGuildPostionType.King || postionType == EGuildPostionType.Lord)
            {
                ButtonOK.GetComponent<Collider>().enabled = true;
                LabelContact.GetComponent<Collider>().enabled = true;
                LabelDescription.GetComponent<Collider>().enabled = true;
                LabelNotice.GetComponent<Collider>().enabled = true;
                CountryFlagButton.GetComponent<Collider>().enabled = true;

                foreach (BoxCollider col in SliderInviteMedal.GetComponentsInChildren<BoxCollider>(true))
                {
                    col.enabled = true;
                }

                foreach (UIToggleEvent toggle in ObjInviteTypes.GetComponentsInChildren<UIToggleEvent>(true))
                {
                    toggle.GetComponent<Collider>().enabled = true;
                }
            }
            else
            {
                ButtonOK.GetComponent<Collider>().enabled = false;
                LabelContact.GetComponent<Collider>().enabled = false;
                LabelDescription.GetComponent<Collider>().enabled = false;
                LabelNotice.GetComponent<Collider>().enabled = false;
                CountryFlagButton.GetComponent<Collider>().enabled = false;

                ButtonOK.gameObject.SetActive(false);
                ButtonOK.gameObject.SetActive(true);

                foreach (BoxCollider col in SliderInviteMedal.GetComponentsInChildren<BoxCollider>(true))
                {
                    col.enabled = false;
                }

                foreach (UIToggleEvent toggle in ObjInviteTypes.GetComponentsInChildren<UIToggleEvent>(true))
                {
                    toggle.GetComponent<Collider>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Turns on only the toggle whose key equals type and turns off all the others; a type with no
    /// toggle leaves all of them off. It also stores type as the value to send.
    /// </summary>
    private void SetInviteType(EGuildInviteType type)
    {
        foreach (EGuildInviteType key in mInviteTypes.Keys)
        {
            mInviteTypes[key].Set(type == key ? true : false);
        }
        mInviteType = type;
    }

    /// <summary>
    /// The same one-hot rule as SetInviteType, but it stores nothing: mFlagIds changes only in the
    /// choice callbacks or from the guild's banner in edit mode.
    /// </summary>
    private void SetFlagBG(int id)
    {
        foreach (int key in mFlagBGList.Keys)
        {
            mFlagBGList[key].Set(id == key ? true : false);
        }
    }

    private void SetFlagBGColor( int id)
    {
        foreach (int key in mFlagBGColorList.Keys)
        {
            mFlagBGColorList[key].Set(id == key ? true : false);
        }
    }

    private void SetFlagIcon( int id)
    {
        foreach (int key in mFlagIconList.Keys)
        {
            mFlagIconList[key].Set(id == key ? true : false);
        }
    }

    private void SetFlagIconColor( int id)
    {
        foreach (int key in mFlagIconColorList.Keys)
        {
            mFlagIconColorList[key].Set(id == key ? true : false);
        }
    }
    #endregion

    #region callbacks
    /// <summary>
    /// Each choice callback writes one mFlagIds slot (0 background, 1 background colour, 2 icon, 3
    /// icon colour) and then redraws the whole preview.
    /// </summary>
    private void OnFlagBGChoise(UIToggleEvent child)
    {
        mFlagIds[0] = child.Id;
        OnFlagEffectChange();
    }

    private void OnFlagBGColorChoise(UIToggleEvent child)
    {
        mFlagIds[1] = child.Id;
        OnFlagEffectChange();
    }

    private void OnFlagIconChoise(UIToggleEvent child)
    {
        mFlagIds[2] = child.Id;
        OnFlagEffectChange();
    }

    private void OnFlagIconColorChoise(UIToggleEvent child)
    {
        mFlagIds[3] = child.Id;
        OnFlagEffectChange();
    }

    private void OnInviteTypeChoise(UIToggleEvent child)
    {
        // Only stores the type; an invite choice has no preview to update.
        mInviteType = (EGuildInviteType)child.Id;
    }

    /// <summary>
    /// Slots 0 and 2 are looked up as GuildBannerTemplate images and slots 1 and 3 as ColorTemplate
    /// colours, so a slot holding an id with no template breaks the lookup.
    /// </summary>
    private void OnFlagEffectChange()
    {
        SpriteFlagEffectBG.spriteName = GuildBannerTemplate.GetTemplate(mFlagIds[0]).Img;
        SpriteFlagEffectBG.color = ColorTemplate.GetTemplate(mFlagIds[1]).Color;
        SpriteFlagEffectIcon.spriteName = GuildBannerTemplate.GetTemplate(mFlagIds[2]).Img;
        SpriteFlagEffectIcon.color = ColorTemplate.GetTemplate(mFlagIds[3]).Color;
    }

    /// <summary>
    /// Returns true and fills guild only when every check passes; on any failure it shows the
    /// ProhibitWords tip and leaves guild untouched.
    /// </summary>
    private bool PutInfoToGuild(Guild guild)
    {
        // The trimmed text is written back to the inputs, so the player sees what was validated
        // and what gets sent.
        LabelName.value = LabelName.value.Trim();
        LabelDescription.value = LabelDescription.value.Trim();
        LabelNotice.value = LabelNotice.value.Trim();
        LabelContact.value = LabelContact.value.Trim();
        
        //  名字检查
        if (
            WordsFilter.CheckWords(LabelName.value, true) &&
            WordsFilter.CheckLength(LabelName.value, 14) &&
            LabelName.value.Length > 0 &&
            WordsFilter.CheckLength(LabelDescription.value, 256) &&
            WordsFilter.CheckLength(LabelNotice.value, 128) &&
            WordsFilter.CheckLength(LabelContact.value, 128)
           )
        {
            // Name is copied here too, but OnclickOk does not pass it on, so only creation uses
            // it.
            guild.GuildBase.Name = LabelName.value;
            guild.GuildBase.InviteType = mInviteType;
            guild.GuildBase.Description = LabelDescription.value;
            guild.Notice = LabelNotice.value;
            guild.ContactWay = LabelContact.value;
            // MedalMin is parsed from the label text, not read from the slider, so it carries the
            // slider's truncated value.
            guild.GuildBase.MedalMin = int.Parse(LabelInviteMedal.text);
            guild.GuildBase.SetFlag(mFlagIds);
            guild.GuildBase.CountryFlag = CountryFlag;
            return true;
        }
        else
        {
            GameApp.GameGui.AddTips(ETipsType.ProhibitWords);
            return false;
        }
    }

    /// <summary>
    /// Checks crystals before anything else: if the player cannot pay CreatePalaceCrystal, the
    /// crystal window opens and the form is never validated.
    /// </summary>
    private void OnclickCreate()
    {
        Guild guild = new Guild();

        if(GameApp.GameWorld.PlayerTown.IsEnoughCurrency(ECurrencyType.Crystal,CommonSettings.GuildConfigs.CreatePalaceCrystal))
        {
            // When validation fails the panel stays open so the player can correct the inputs.
            if (PutInfoToGuild(guild))
            {
                GameApp.GuildSystem.CreateGuild(guild);
                //关闭创建国家界面
                gameObject.SetActive(false);
                // Clears the name after the create request so a reopened form starts empty.
                LabelName.value = string.Empty;
            }
        }
        else
        {
            GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
        }
    }

    /// <summary>
    /// Builds a new guild from the form and compares it with MyGuild so only changed fields are
    /// sent.
    /// </summary>
    private void OnclickOk()
    {
        Guild guild = new Guild();
        if (PutInfoToGuild(guild))
        {
            // Each argument is null when its value equals the current guild's, and the country
            // flag is always sent; if only the notice changed, every argument except the notice
            // and the country flag is null.
            GameApp.GuildSystem.GuildModifys(
                guild.GuildBase.InviteType == GameApp.GuildSystem.MyGuild.GuildBase.InviteType ? null : (int?)guild.GuildBase.InviteType,
                guild.GuildBase.Description.Equals(GameApp.GuildSystem.MyGuild.GuildBase.Description) ? null : guild.GuildBase.Description,
                guild.GuildBase.MedalMin == GameApp.GuildSystem.MyGuild.GuildBase.MedalMin ? null : guild.GuildBase.MedalMin,
                guild.GuildBase.BannerStr.Equals(GameApp.GuildSystem.MyGuild.GuildBase.BannerStr) ? null : guild.GuildBase.BannerStr,
                guild.Notice.Equals(GameApp.GuildSystem.MyGuild.Notice) ? null : guild.Notice,
                guild.ContactWay.Equals(GameApp.GuildSystem.MyGuild.ContactWay) ? null : guild.ContactWay,
                guild.GuildBase.CountryFlag);

            //关闭创建国家界面
            gameObject.SetActive(false);
        }
    }

    //国家旗帜点击
    private void OnclickCountryFlagButton()
    {
        // The change limit comes from a client config function as a double, and the int cast
        // truncates it, so 3.0 or 3.9 both allow 3 changes.
        double changeLimit = (double)GameApp.InvokeFunction(EClientConfig_FuncName.get_guild_flag_change_limit.ToString());
        int limit = (int)changeLimit;
        if (GameApp.GameWorld.PlayerTown.CountryNumber == 156)
        {
            HideCountry.SetActive(true);
        }
        else
        {
            HideCountry.SetActive(false);
        }
        // With no guild, that is while creating, the country list opens with no limit on changes.
        if (GameApp.GuildSystem.MyGuild == null)
        {
            if (!CoutryListObj.activeSelf)
            {
                CoutryListObj.SetActive(true);
            }
        }
        else if (GameApp.GuildSystem.MyGuild.GuildBase.GuildCountryFlagChangeTimes < limit)
        {
            if (!CoutryListObj.activeSelf)
            {
                CoutryListObj.SetActive(true);
            }
        }
        else
        {
            // Once GuildCountryFlagChangeTimes reaches the limit (3 of 3, say), the list stays
            // closed and the GuildOneButton popup opens with the FlagChangeUI_Failed key.
            XTable tb = new XTable();
            tb["Key"] = "FlagChangeUI_Failed";
            GameApp.GameGui.OpenUI(EUiPanel.GuildOneButton, tb);
        }
    }

    //确认
    private void OnClickComfireButton()
    {
        // Writes through the Guild panel's GuildSettingInfo, so the country that later gets sent
        // is the one stored on that component.
        GuildController GC = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        GC.CountryFlag.spriteName = GameApp.GetCountryName(FlagCountryNumber);
        GC.GuildSettingInfo.CountryFlag = FlagCountryNumber;
        if (GameApp.GameWorld.PlayerTown.CountryNumber == 156)
        {
            HideCountry.SetActive(true);
        }
        else
        {
            HideCountry.SetActive(false);
        }
        // Closes both the country list and the confirm window, checking each is open first.
        if (CoutryListObj.activeSelf)
        { 
            CoutryListObj.SetActive(false);
        }

        if (WindowTwoButton.activeSelf)
        { 
            WindowTwoButton.SetActive(false);
        }
    }

    //取消键
    private void OnClickCancelButton()
    {
        // Also goes through the Guild panel's components, so the reset reaches the same
        // CountryFlag that confirm writes.
        GuildController GC = (GuildController)GameApp.GameGui.GetUI(EUiPanel.Guild);
        // Cancel resets the country to 0 on creation and keeps the current one when editing.
        int keepFlag = GC.GuildSettingInfo.mIsCreateGuild ? 0 : GC.GuildSettingInfo.CountryFlag;
        // Creating resets the flag to country 0; editing keeps the value loaded from the guild or
        // set by an earlier confirm.
        GC.CountryFlag.spriteName = GameApp.GetCountryName(keepFlag);
        GC.GuildSettingInfo.CountryFlag = keepFlag;
        if (GameApp.GameWorld.PlayerTown.CountryNumber == 156)
        {
            HideCountry.SetActive(true);
        }
        else
        {
            HideCountry.SetActive(false);
        }
        if (CoutryListObj.activeSelf)
        {
            CoutryListObj.SetActive(false);
        }
        if (WindowTwoButton.activeSelf)
        {
            WindowTwoButton.SetActive(false);
        }
    }
#endregion
}
